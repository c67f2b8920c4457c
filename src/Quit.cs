/*
 * Quits the application when the Escape key is pressed.
 */
using UnityEngine;

public class Quit : MonoBehaviour {
	void Start () {
	}
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
