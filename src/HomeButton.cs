using UnityEngine;

public class HomeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Receives the OnButtonClick message from ButtonClick on the same object.
	/// </summary>
	void OnButtonClick( int data )
	{
		ZenrenoUtils.ZenrenoQuit();
	}
}
