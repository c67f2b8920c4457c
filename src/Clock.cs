/*
 * Shows number n as frame n of num's current animation.
 */
using UnityEngine;

public class Clock : MonoBehaviour {
	public exSpriteAnimation num;

	void Start () {
	}
	
	void Update () {
	}
	
	public void SetTimeNumber( int n ) {
		num.SetFrame(num.GetCurrentAnimation().name, n);
	}
}
