/*
 * Drives one apple through three states: 0 shows the small apple, 1 shows a letter and accepts
 * clicks, and 2 falls. The game manager calls SetLetter to enter state 1 and SetFallDown to enter
 * state 2. A click that starts and ends on the apple sends CheckAppleAnswer with the letter, and
 * landing sends DropOver with the answer flag. Reset returns the apple to state 0 at the position
 * captured in Start.
 */
using UnityEngine;

public class AppleAct : MonoBehaviour {
	public GameObject gameManager;
	public SoundControl soundCtrl;
	
	public GameObject small;
	public GameObject normal;
	public GameObject pressed;
	public exSpriteAnimation alphabet;
	
	private int state = 0;
	private int letter;
	private bool isDown = false;
	private bool isRightAnswer;
	private Vector3 orgPos;
	
	/// <summary>
	/// Landing heights in world y: a right answer stops falling below -260, and a wrong one keeps
	/// falling until below -510.
	/// </summary>
	int [] fallPos = {-260, -510};
	
	void Start () {
		orgPos = this.transform.position;
	}
	
	void Update () {
		if (com_public.IsPause()) {
			// While paused, a held press is dropped so the apple is not left drawn pressed.
			if (isDown) {
				isDown = false;
				normal.SetActive(true);
				pressed.SetActive(false);
			}
			return;
		}
		if (state == 1) {
			if (Manager.mode != Manager.RunningMode.Running)
				return;
			if (Input.GetMouseButtonDown(0)) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit Hit;
				if (normal.collider.Raycast(ray, out Hit, 1000))
				{
					isDown = true;
					normal.SetActive(false);
					pressed.SetActive(true);
				}
			} else if ( Input.GetMouseButtonUp(0) && isDown ) {
				isDown = false;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit Hit;
				if (pressed.collider.Raycast(ray, out Hit, 1000))
				{
					gameManager.SendMessage( "CheckAppleAnswer", letter );

				}
				normal.SetActive(true);
				pressed.SetActive(false);
			}
		}else if(state == 2){
			Vector3 pos = this.transform.position;
			pos.y-=300f*Time.deltaTime;
			this.transform.position = pos;
			if (isRightAnswer) {
				if (pos.y<fallPos[0]) {
					gameObject.SetActive(false);
					gameManager.SendMessage( "DropOver", isRightAnswer );
				}
			} else {
				if (pos.y<fallPos[1]) {
					gameObject.SetActive(false);
					gameManager.SendMessage( "DropOver", isRightAnswer );
				}
			}
		}
	}
	
	public void SetLetter( int l ) {
		state = 1;
		letter = l;
		small.SetActive(false);
		normal.SetActive(true);
		pressed.SetActive(false);
		alphabet.gameObject.SetActive(true);
		// The letter value is used directly as the frame index of the current alphabet animation.
		alphabet.SetFrame(alphabet.GetCurrentAnimation().name, letter);
	}
	
	public void SetFallDown( bool rightAnswer ) {
		if(state == 1){
			state = 2;
			isRightAnswer = rightAnswer;
			normal.SetActive(true);
			pressed.SetActive(false);
			this.transform.position = new Vector3( this.transform.position.x, this.transform.position.y, -5);
		}
	}
	
	public void Reset () {
		state = 0;
		isDown = false;
		this.gameObject.SetActive(true);
		this.transform.position = orgPos;
		small.SetActive(true);
		normal.SetActive(false);
		pressed.SetActive(false);
		alphabet.gameObject.SetActive(false);
	}
}
