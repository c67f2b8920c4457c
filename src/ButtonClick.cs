/*
 * Turns mouse or single-touch input into button presses with Normal, Pressed and Leave states,
 * swapping the normal and pressed child objects to match. A press on the normal collider sets
 * Pressed. Dragging off the pressed collider while held sets Leave, and dragging back onto the
 * normal collider sets Pressed again. Releasing while Pressed over the pressed collider sends
 * OnButtonClick with msgData to this GameObject and plays the optional sound.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {
	
	public Camera cam;
	public GameObject normal, pressed;
	public int msgData;
	/// <summary>
	/// When true, the button ignores input and leaves its visuals as they are while com_public
	/// reports a pause.
	/// </summary>
	public bool isPause = true;
	public AudioSource soundBtn;
	
	private ButtonState buttonState;
	private bool enable = true;
	
	void Start () {
		if (cam == null) {
			cam = Camera.mainCamera;
		}
		if (normal == null) {
			normal = transform.FindChild("Normal").gameObject;
		}
		if (pressed == null) {
			pressed = transform.FindChild("Pressed").gameObject;
		}
		if (normal.GetComponent<BoxCollider>() == null) {
			normal.AddComponent<BoxCollider>();
		}
		if (pressed.GetComponent<BoxCollider>() == null) {
			pressed.AddComponent<BoxCollider>();
		}
		normal.SetActive(true);
		pressed.SetActive(false);
	}
	
	void Update () {
		if (isPause && com_public.IsPause ()) {
			return;
		}
		// Visuals follow the state before the enable check, so a disabled button still shows a
		// state set through SetState.
		if (buttonState != ButtonState.Pressed) {
			normal.SetActive(true);
			pressed.SetActive(false);
		} else {
			normal.SetActive(false);
			pressed.SetActive(true);
		}
		if (!enable) {
			return;
		}
		// Input is ignored while the click sound is playing or more than one touch is down.
		if (soundBtn != null && soundBtn.isPlaying) {
			return;
		}
		if (Input.touchCount > 1) {
			return;
		}
		int state = 0;
		Ray ray = new Ray();
		if (Input.GetMouseButtonDown(0)) {
			ray = cam.ScreenPointToRay( Input.mousePosition );
			state = 1;
		} else if (Input.GetMouseButtonUp(0)) {
			if (buttonState == ButtonState.Pressed) {
				ray = cam.ScreenPointToRay( Input.mousePosition );
				state = 2;
			} else if (buttonState == ButtonState.Leave) {
				// A release after dragging off only returns the button to Normal and sends no
				// click.
				buttonState = ButtonState.Normal;
			}
		} else if (Input.GetMouseButton(0)) {
			if (buttonState == ButtonState.Pressed) {
				ray = cam.ScreenPointToRay( Input.mousePosition );
				state = 3;
			} else if (buttonState == ButtonState.Leave) {
				ray = cam.ScreenPointToRay( Input.mousePosition );
				state = 4;
			}
		}
		switch (state) {
		case 1:
			RaycastHit Hit;
			if (normal.collider.Raycast(ray, out Hit, 1000))
			{
				buttonState = ButtonState.Pressed;
			}
			break;
		case 2:
			buttonState = ButtonState.Normal;
			Hit = new RaycastHit();
			if (pressed.collider.Raycast(ray, out Hit, 1000))
			{
				SendMessage("OnButtonClick", msgData, SendMessageOptions.DontRequireReceiver);
				if (soundBtn != null) {
					soundBtn.Play ();
				}
			}
			break;
		case 3:
			Hit = new RaycastHit();
			if (!pressed.collider.Raycast(ray, out Hit, 1000))
			{
				buttonState = ButtonState.Leave;
			}
			break;
		case 4:
			Hit = new RaycastHit();
			if (normal.collider.Raycast(ray, out Hit, 1000))
			{
				buttonState = ButtonState.Pressed;
			}
			break;
		}
	}
	
	public void SetButtonEnable (bool flag) {
		enable = flag;
	}
	
	public enum ButtonState {
		Normal,
		Pressed,
		Leave,
	}
	
	public ButtonState GetState () {
		return buttonState;
	}
	
	/// <summary>
	/// Sets the state and its visuals at once, without waiting for the next unpaused Update.
	/// </summary>
	public void SetState (ButtonState state) {
		buttonState = state;
		if (buttonState != ButtonState.Pressed) {
			normal.SetActive(true);
			pressed.SetActive(false);
		} else {
			normal.SetActive(false);
			pressed.SetActive(true);
		}
	}
}
