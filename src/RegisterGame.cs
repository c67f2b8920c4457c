/*
 * Uses Unity's Android bridge to fetch the current activity from UnityPlayer and pass it to
 * ConnectionFromService on a newly created plugin Java object, disposing each Java reference after
 * use.
 */
using UnityEngine;

public class RegisterGame 
{
	public static bool RestartSerVice()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaObject svc = new AndroidJavaObject("com.talrito.registerlib.Pelrolia_ServiceConnect"))
				{
					svc.Call("ConnectionFromService", jo);
				}
			}
		}
		// The result is always true whenever the calls return.
		return true;
	}
}
