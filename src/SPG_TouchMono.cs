/*
 * Base class for touch-driven objects. It records which touch phases (down, move, up) an object
 * has registered and a touch mode number, and it exposes both as read-only properties. It also
 * declares empty virtual hooks for each touch phase, which subclasses override.
 */
using UnityEngine;

public class SPG_TouchMono : MonoBehaviour
{
    #region Member
    /// <summary>
    /// Touch mode as a number: 0 none, 1 run, 2 pause, 3 all, read through getState.
    /// </summary>
    private int touchMode;
    private bool KEY_D;
    private bool KEY_M;
    private bool KEY_U; 
    #endregion

    #region Get Set
    public bool IsHitDown
    {
        get { return KEY_D; }
    }

    public bool IsHitMove
    {
        get { return KEY_M; }
    }

    public bool IsHitUp
    {
        get { return KEY_U; }
    }

	public int getState
	{
		get{ return touchMode;}
	}
	#endregion

    #region Register Key
    /// <summary>
    /// 按 键
    /// </summary>
    /// <param name="m"></param>
    public void RegisterKey(SPG_TouchState m)
    {
        // Each phase has its own flag, so registering the same phase twice has no further effect,
        // and a value outside the three phases is ignored.
        if (m == SPG_TouchState.KeyDown)
        {
            KEY_D = true;
        }
        else if (m == SPG_TouchState.KeyMove)
        {
            KEY_M = true;
        }
        else if (m == SPG_TouchState.KeyUp)
        {
            KEY_U = true;
        }
    } 
    #endregion
    
    #region UnRegister Key
    /// <summary>
    /// 反按键
    /// </summary>
    /// <param name="m"></param>
    public void UnRegisterKey(SPG_TouchState m)
    {
        // Clears only the given phase's flag and leaves the other phases and the mode unchanged.
        if (m == SPG_TouchState.KeyDown)
        {
            KEY_D = false;
        }
        else if (m == SPG_TouchState.KeyMove)
        {
            KEY_M = false;
        }
        else if (m == SPG_TouchState.KeyUp)
        {
            KEY_U = false;
        }
    }
    #endregion

    #region Register Mode
    /// <summary>
    /// 按 经营模式
    /// </summary>
    /// <param name="state"></param>
    public void RegisterState(SPG_TouchMode state)
    {

		// An unlisted mode leaves touchMode unchanged.
		if (state == SPG_TouchMode.GameRun)
		{
			// The numbers match the mode values that SPG_ButtonBase.RegisterEvent accepts.
			touchMode = 1;
		}
		else if( state == SPG_TouchMode.GamePause)
		{
			touchMode = 2;
		}
		else if( state == SPG_TouchMode.GameAll)
		{
			touchMode = 3;
		}
		else if( state == SPG_TouchMode.GameNone)
		{
			touchMode = 0;
		}
    }
    #endregion

    #region Void
    /// <summary>
    /// 非 点击状态
    /// </summary>
    public virtual void onTouchStationary() { }
    /// <summary>
    /// 重载 点击状态
    /// </summary>
    public virtual void onTouchDown() { }
    public virtual void onTouchMove() { }
    public virtual void onTouchUp() { }

    /// <summary>
    /// Empty by default; subclasses override it to clear any per-touch state.
    /// </summary>
    public virtual void onResetTouch() { }
    #endregion
}
