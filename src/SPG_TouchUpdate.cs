/*
 * Routes the first touch on Android or iOS, or the left mouse button on the Windows player and the
 * Windows or macOS editor, to SPG_TouchMono components. A press raycasts into the scene and keeps
 * the hit component in sptr. Later move and release events go to that held component, not to
 * whatever lies under the pointer, until release or ResetTouch clears it. A press is accepted only
 * when the component's getState shares a bit with the static gameState.
 */
using UnityEngine;

public class SPG_TouchUpdate : MonoBehaviour
{	
	const float RAYDISTANCE=900;
	
	/// <summary>
	/// Instance ID under the pointer, filled only around onTouchMove or onTouchUp when the held
	/// component asks for hit tests; otherwise -1.
	/// </summary>
	static int hitInstanceID=-1;

	public static int HitID
	{
		get{return hitInstanceID;}
	}
	
	static GameObject myself = null;
	static SPG_TouchUpdate mySingle=null;
	
	/// <summary>
	/// Bit mask tested against each component's getState; starts as Running (1).
	/// </summary>
	static int gameState = (int)SPG_GameState.GameRunning;
	
	static Vector3 clickpoint;
	
	RaycastHit hit=new RaycastHit();
	
	SPG_TouchMono sptr=null;
	
	public static Vector3 keyPoint
	{
		get{
			return clickpoint;
		}
	}
	
	void Awake()
	{
		sptr=null;
		setGameState(SPG_GameState.GameRunning);
		hitInstanceID=-1;
	}
	
	void Update () {
		HandleKeyOrTouch();
	}
    void HandleKeyOrTouch()
    {
		if(Application.platform==RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
		{
			if (Input.touchCount > 0)
			{
				// Only touch 0 is read; other fingers are ignored.
				TouchPhase p = Input.GetTouch(0).phase;
				if(p==TouchPhase.Began)
				{
					RayControlDown(Input.GetTouch(0).position);
				}
				else if(p==TouchPhase.Moved)
				{
					RayControlMove(Input.GetTouch(0).position);
				}
				else if(p==TouchPhase.Stationary)
				{
					// Stationary is reported as a move, so onTouchMove fires on every frame the
					// finger is held.
					RayControlMove(Input.GetTouch(0).position);
				}
				else if(p==TouchPhase.Ended)
				{
					RayControlUp(Input.GetTouch(0).position);
				}
				else if(p==TouchPhase.Canceled)
				{
					RayControlUp(Input.GetTouch(0).position);
				}
			}
		}
		else if(Application.platform==RuntimePlatform.WindowsPlayer
			||Application.platform==RuntimePlatform.WindowsEditor
			||Application.platform==RuntimePlatform.OSXEditor)
		{
			// On the press frame the down branch wins, so no move is sent that frame; the up
			// branch runs only once the button is no longer held.
			if(Input.GetMouseButtonDown(0))
			{
				RayControlDown(Input.mousePosition);
			}
			else if(Input.GetMouseButton(0))
			{
				RayControlMove(Input.mousePosition);
			}
			else if(Input.GetMouseButtonUp(0))
			{
				RayControlUp(Input.mousePosition);
			}
		}
    }
    
	/// <summary>
	/// Only the four defined values are stored; any other cast integer leaves the previous state
	/// unchanged.
	/// </summary>
	public static void setGameState(SPG_GameState g)
	{
		if(g==SPG_GameState.GameRunning)
			gameState=(int)g;
		else if(g==SPG_GameState.GamePauseing)
			gameState=(int)g;
		else if(g==SPG_GameState.GameNothing)
			gameState=(int)g;
		else if(g==SPG_GameState.GameAllthing)
			gameState=(int)g;
	}
	
	public static  GameObject InitStance()
	{
		// Creates the keyUpdate object once and returns it on later calls; a destroyed object
		// tests false here, so it is rebuilt.
		if(!myself)
		{
			myself=new GameObject("keyUpdate");
			mySingle=myself.AddComponent("SPG_TouchUpdate") as SPG_TouchUpdate;
		}
		
		return myself;	
	}
	
	public static void ResetTouch()
	{
		if(mySingle)
		{
			mySingle.setTouchNothing();
		}
	}
	
	void setTouchNothing()
	{
		// Tells the held component its touch was reset, then forgets it so no move or up event
		// follows.
		if(sptr)
		{
			sptr.onResetTouch();
		}
		hitInstanceID=-1;
		sptr=null;
	}
	
	void RayControlDown(Vector3 vec)
	{
		Ray ray;
		
		// Prefers the common camera and falls back to Camera.main when it is null.
		Camera ca=com_public.GetCommonCamera();
		
		if(ca!=null)
		{
			ray=ca.ScreenPointToRay(vec);
			Physics.Raycast (ray, out hit,RAYDISTANCE);
			if(hit.transform != null)
			{
				GameObject go=hit.transform.gameObject;
				clickpoint=ca.ScreenToWorldPoint(vec);
				SPG_TouchMono sp=(SPG_TouchMono)go.GetComponent(typeof(SPG_TouchMono));
				// With getState 3 a component answers while gameState is 1 or 2; with getState 2
				// it is ignored while running, since 2&1 is 0.
				if(sp&&(sp.getState&gameState)>0)
				{
					sp.onTouchDown();
					sptr=sp;
					return;
				}
			}
		}
		else
		{
			ca=Camera.main;
			
			ray=ca.ScreenPointToRay(vec);
			Physics.Raycast (ray, out hit,RAYDISTANCE);
			if(hit.transform != null)
			{
				GameObject go=hit.transform.gameObject;
				clickpoint=ca.ScreenToWorldPoint(vec);
				SPG_TouchMono sp=(SPG_TouchMono)go.GetComponent(typeof(SPG_TouchMono));
				if(sp&&(sp.getState&gameState)>0)
				{
					sp.onTouchDown();
					sptr=sp;
					return;
				}
			}
		}
	}
	
	void RayControlMove(Vector3 vec)
	{
		if(sptr)
		{
			Ray ray;
			
			Camera ca=com_public.GetCommonCamera();
		
			// Hit testing runs only when the component asks for it, trying the common camera first
			// and Camera.main if that misses.
			if(sptr.IsHitMove)
			{
				bool isMissed=true;
				
				if(ca!=null)
				{
					ray=ca.ScreenPointToRay(vec);
					Physics.Raycast (ray, out hit,RAYDISTANCE);
					if(hit.transform != null)
					{
						hitInstanceID=hit.transform.gameObject.GetInstanceID();
						isMissed=false;
					}
				}
				
				if(isMissed)
				{
					ca=Camera.main;
			
					ray=ca.ScreenPointToRay(vec);
					Physics.Raycast (ray, out hit,RAYDISTANCE);
					if(hit.transform != null)
					{
						hitInstanceID=hit.transform.gameObject.GetInstanceID();
						isMissed=false;
					}
				}
			}
			
			// ca can still be null here when hit testing was skipped.
			if(ca==null)
				ca=Camera.main;
			
			clickpoint=ca.ScreenToWorldPoint(vec);
			
			sptr.onTouchMove();
			
			// HitID is valid only during the callback.
			hitInstanceID=-1;
		}
	}
	
	void RayControlUp(Vector3 vec)
	{
		if(sptr)
		{
			Ray ray;
			Camera ca=com_public.GetCommonCamera();
		
			if(sptr.IsHitUp)
			{
				bool isMissed=true;
				
				if(ca!=null)
				{
					ray=ca.ScreenPointToRay(vec);
					Physics.Raycast (ray, out hit,RAYDISTANCE);
					if(hit.transform != null)
					{
						hitInstanceID=hit.transform.gameObject.GetInstanceID();
						isMissed=false;
					}
				}
				
				if(isMissed)
				{
					ca=Camera.main;
			
					ray=ca.ScreenPointToRay(vec);
					Physics.Raycast (ray, out hit,RAYDISTANCE);
					if(hit.transform != null)
					{
						hitInstanceID=hit.transform.gameObject.GetInstanceID();
						isMissed=false;
					}
				}
				
			}
			
			if(ca==null)
				ca=Camera.main;
			
			clickpoint=ca.ScreenToWorldPoint(vec);
			
			sptr.onTouchUp();
			
			hitInstanceID=-1;
		}
		// Cleared in every case, ending the gesture.
		sptr=null;
	}
}
