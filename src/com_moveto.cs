using UnityEngine;

/// <summary>
/// Moves an object's world position, or its local scale, to a target over a time of game seconds,
/// ends exactly on it, then removes itself.
/// </summary>
public class com_moveto : MonoBehaviour {
	private bool isScale= false;
	private Vector3 src= Vector3.one;
	private Vector3 dst= Vector3.one;
	private float timeSum= 0f;
	private float timeCount= 0f;
	public static void InitMoveTo (GameObject obj, Vector3 pos, float time) {
		com_moveto mt= obj.AddComponent<com_moveto>();
		mt.src= obj.transform.position;
		mt.dst= pos;
		mt.timeSum= time;
	}
	public static void InitScaleTo (GameObject obj, Vector3 scale, float time) {
		com_moveto mt= obj.AddComponent<com_moveto>();
		mt.isScale= true;
		mt.src= obj.transform.localScale;
		mt.dst= scale;
		mt.timeSum= time;
	}
	void Update () {
		timeCount+= Time.deltaTime;
		Vector3 v= timeCount >= timeSum ? dst : Vector3.Lerp(src, dst, timeCount/timeSum);
		if (isScale) {
			transform.localScale= v;
		} else {
			transform.position= v;
		}
		if (timeCount >= timeSum) {
			Destroy(this);
		}
	}
}
