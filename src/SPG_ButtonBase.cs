/*
 * Adds button behaviour to a touch-registered object. RegisterEvent must run first: it caches the
 * object's exSprite and atlas, looks up the normal and pressed image indexes, and registers for
 * the down, move and up touch phases in the chosen mode. The touch overrides then swap images and
 * fire onHover once per press and onClickup on a release over the same object.
 */
using UnityEngine;

public abstract class SPG_ButtonBase : SPG_TouchMono 
{	
    /// <summary>
    /// Atlas index of the released image, or -1 if none was found.
    /// </summary>
    private int index_src = -1;
    /// <summary>
    /// Atlas index of the pressed image, or -1 if none was found.
    /// </summary>
    private int index_cli = -1;

    #region Member
    private exAtlas atlas;
    private exSprite sp;
    /// <summary>
    /// The object's instance id, compared with SPG_TouchUpdate.HitID to tell whether a touch is
    /// over this button.
    /// </summary>
    private int ID;
    private bool isPressed;
    #endregion

	#region 构造事件
    /// <summary>
    /// mode maps 0 to none, 1 to run, 2 to pause and 3 to all (the default); any other value leaves
    /// the touch mode unregistered.
    /// </summary>
    public void RegisterEvent(string clickimage = null , int mode = 3)
	{
		ID = gameObject.GetInstanceID();

		sp = gameObject.GetComponent<exSprite> ();
		if (sp)
		{	
			atlas = sp.atlas;
		}
		if (clickimage != null)
		{
            // Needs an exSprite on the object, because the atlas comes from its sprite.
            index_cli = atlas.GetIndexByName(clickimage);
		}

		// The released image is captured only once, so calling this again keeps the first image
		// even if the sprite now shows the pressed one.
		if (index_src == -1 && sp)
		{
			index_src = atlas.GetIndexByName(sp.GetCurrentElement().name);
		}

		// Without a pressed image, both indexes point at the normal image, so a press shows no
		// visible change.
		if (index_cli == -1)
		{
			index_cli = index_src;
		}

		RegisterKey (SPG_TouchState.KeyDown);
		RegisterKey (SPG_TouchState.KeyMove);
		RegisterKey (SPG_TouchState.KeyUp);

		switch (mode)
		{
		case 0: RegisterState (SPG_TouchMode.GameNone); break;
		case 1: RegisterState (SPG_TouchMode.GameRun); break;
		case 2: RegisterState (SPG_TouchMode.GamePause); break;
		case 3: RegisterState (SPG_TouchMode.GameAll); break;
		default:break;
		}
	}
	#endregion

	#region 操作事件
    public abstract void onHover();
    public abstract void onClickup();

    /// <summary>
    /// 重载-点击
    /// </summary>
    public override void onTouchDown()
    {
        if (index_cli != -1)
        {
            sp.SetSprite(atlas, index_cli, false);
        }

        // isPressed makes onHover fire once per press, not on every frame.
        if (!isPressed)
        {
            onHover();
        }
        isPressed = true;
    }

    /// <summary>
    /// 重载-滑动
    /// </summary>
    public override void onTouchMove()
    {
        // Dragging off the button restores the normal image and clears isPressed, so dragging back
        // on fires onHover again.
        if (SPG_TouchUpdate.HitID == ID)
        {
            if (index_cli != -1)
            {
                sp.SetSprite(atlas, index_cli, false);
            }

            if (!isPressed)
            {
                onHover();
            }

            isPressed = true;
        }
        else
        {
            if (index_src != -1)
            {
                sp.SetSprite(atlas, index_src, false);
            }
            isPressed = false;
        }
    }

    /// <summary>
    /// 重载-放开
    /// </summary>
    public override void onTouchUp()
    {
        if (index_src != -1)
        {
            sp.SetSprite(atlas, index_src, false);
        }

        // onClickup fires only if the release happens over this same object, which lets the player
        // cancel by sliding away.
        if (SPG_TouchUpdate.HitID == ID)
        {
            onClickup();
        }

        isPressed = false;
    }
	#endregion
}
