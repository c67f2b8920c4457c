/*
 * On Android only, calls RegisterGame.RestartSerVice once when the object starts; on other
 * platforms it does nothing.
 */
using UnityEngine;

public class RegisterCheck : MonoBehaviour 
{
	void Start () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			RegisterGame.RestartSerVice();
		}
	}

	void Update () 
	{

	}
}
