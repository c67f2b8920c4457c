using UnityEngine;

/// <summary>
/// Lazily created singleton; pausing, the score screen and the camera the common views are seen
/// through.
/// </summary>
public class com_public {
	private static com_public single= null;
	private static bool isPause= false;
	private static GameObject pauseView= null;
	public static com_public getSingleton () {
		if (single == null) {
			single= new com_public();
		}
		return single;
	}
	public void getScreen (out float width, out float height) {
		width= Screen.width;
		height= Screen.height;
	}
	public static bool IsPause () {
		return isPause;
	}
	/// <summary>
	/// Stops time, lets touches through to pause-mode objects only and shows the pause view in
	/// front of the common camera.
	/// </summary>
	public static void InitPauseView () {
		isPause= true;
		setTimeZero();
		SPG_TouchUpdate.setGameState(SPG_GameState.GamePauseing);
		pauseView= Object.Instantiate(Resources.Load("com_pause", typeof(GameObject))) as GameObject;
		pauseView.transform.parent= GetCommonCamera().transform;
		pauseView.transform.localPosition= new Vector3(0f, 0f, 10f);
	}
	/// <summary>
	/// Time is set back by the caller, with setTimeOne.
	/// </summary>
	public static void setGameResume () {
		if (pauseView) {
			Object.Destroy(pauseView);
		}
		SPG_TouchUpdate.setGameState(SPG_GameState.GameRunning);
		isPause= false;
	}
	public static void setTimeOne () {
		Time.timeScale= 1f;
	}
	public static void setTimeZero () {
		Time.timeScale= 0f;
	}
	public static void InitStancePause () {
		isPause= false;
	}
	/// <summary>
	/// com_score_main places itself in front of the camera when it starts.
	/// </summary>
	public static void InitStanceScore (int word, int star, int score) {
		GameObject scoreView= Object.Instantiate(Resources.Load("com_score", typeof(GameObject))) as GameObject;
		scoreView.transform.parent= GetCommonCamera().transform;
		scoreView.GetComponent<com_score_main>().setNumber(word, star, score);
	}
	public static Camera GetCommonCamera () {
		return Camera.main;
	}
}
