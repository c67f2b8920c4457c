/*
 * A concrete button whose press and release hooks are empty, so it only gets the base class's
 * image swapping.
 */
using UnityEngine;

public class SPG_Button : SPG_ButtonBase 
{

	#region 函数01: 按钮点击 点下按钮时的状态
    public override void onHover()
	{
	}
	#endregion

	
	#region 函数01: 按钮点击 点击按钮时的状态
	public override void onClickup()
	{
	}
	#endregion

	
}
