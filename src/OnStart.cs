/*
 * Fades out the first child object on the first scene load only. A static flag survives scene
 * reloads, so later loads hide the child at once in Start.
 */
using UnityEngine;

public class OnStart : MonoBehaviour 
{
	private static bool isStartUp = true;
	private float timeTick;

	void Start () 
	{
		if(isStartUp)
		{
			transform.GetChild(0).gameObject.SetActive(true);
		}
		else
		{
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}

	void Update () 
	{
		if(isStartUp == true)
		{
			timeTick += Time.deltaTime;
			// The alpha falls linearly from 1 at 0.5 s to 0 at 1 s; for example, at 0.75 s it is 1
			// - 0.25 * 2 = 0.5.
			if(timeTick >= 0.5f && timeTick < 1)
			{
				transform.GetChild(0).GetComponent<exSprite>().color = new Color(1, 1, 1, 1 - (timeTick - 0.5f) * 2);
			}
			else if(timeTick >= 1)
			{
				isStartUp = false;
				transform.GetChild(0).gameObject.SetActive(false);
			}
		}
	}
}
