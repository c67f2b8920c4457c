 /*
  * Controls one orange that moves through three states: 0 is idle and small, 1 is labelled and
  * tappable, and 2 is falling. While labelled, a press and release on it sends CheckOrangeAnswer
  * with its number to the game manager object. While falling, it drops to a threshold that depends
  * on whether it falls as a right answer, then hides itself and reports DropOver. Reset restores
  * the idle look and the position recorded in Start.
  */
 using UnityEngine;

public class OrangeAct : MonoBehaviour 
{
	public GameObject gameManager;
    public SoundControl soundCtrl;
	public GameObject small;
	public GameObject normal;
	public GameObject pressed;
	public exSpriteAnimation num1;
	public exSpriteAnimation num2;

	/// <summary>
	/// Stop heights: y = -260 for a right-answer fall and y = -510 for a wrong one.
	/// </summary>
	private int[] fallPos = new int[2]{-260, -510};
	private int state;
	private int num;
	private bool isDown;
	private bool isRightAnswer;

	private Vector3 orgPos;
	
	void Start () 
	{
		orgPos = transform.position;
	}

	void Update () 
	{
		// Pausing cancels a press in progress, so a release after resuming does not count as a
		// tap.
		if(com_public.IsPause())
        {
            if(isDown)
            {
                isDown = false;
				normal.SetActive(true);
				pressed.SetActive(false);
            }
			return;
		}

		if(state == 1)
		{
			// Taps count only while the manager is in Running, which blocks further answers once a
			// tap or a timeout has been handled.
			if(Manager.mode != Manager.RunningMode.Running)
			{
				return;
			}
			
			if(Input.GetMouseButtonDown(0))
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				// The press must hit the normal sprite's collider within 1000 units of the ray;
				// the release is then tested against the pressed sprite, so dragging off before
				// letting go cancels the tap.
				if(normal.collider.Raycast(ray, out hit, 1000))
				{
					isDown = true;
					normal.SetActive(false);
					pressed.SetActive(true);
				}
			}
			else if(Input.GetMouseButtonUp(0) && isDown)
			{
				isDown = false;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(pressed.collider.Raycast(ray, out hit, 1000))
				{
					gameManager.SendMessage("CheckOrangeAnswer", num);
				}
				normal.SetActive(true);
				pressed.SetActive(false);
			}
		}
		else if(state == 2)
		{
			Vector3 pos = transform.position;
			pos.y -= 300 * Time.deltaTime;
			transform.position = pos;
			if( isRightAnswer )
			{
				if(pos.y < fallPos[0])
				{
					// Deactivating the orange stops further Update calls, so DropOver is reported
					// once per fall.
					gameObject.SetActive(false);
					gameManager.SendMessage("DropOver", isRightAnswer);
				}
			}
			else
			{
				if(pos.y < fallPos[1])
				{
					gameObject.SetActive(false);
					gameManager.SendMessage("DropOver", isRightAnswer);
				}
			}
			
		}
	}
	
	public void SetNumber(int n)
	{
		state = 1;
		num = n;

		small.SetActive(false);
		normal.SetActive(true);
		pressed.SetActive(false);

		// Two-digit numbers are split as in the monkey's bubble; for example, 15 shows frames 1
		// and 5 at x = -20 and +20.
		if(num < 10)
		{
			num1.gameObject.SetActive(true);
			num2.gameObject.SetActive(false);

			num1.SetFrame(num1.GetCurrentAnimation().name, num);
			num1.transform.localPosition = new Vector3(0, num1.transform.localPosition.y, -0.1f);
		}
		else
		{
			num1.gameObject.SetActive(true);
			num2.gameObject.SetActive(true);

			num1.SetFrame(num1.GetCurrentAnimation().name, num / 10);
			num2.SetFrame(num2.GetCurrentAnimation().name, num % 10);

			num1.transform.localPosition = new Vector3(-20, num1.transform.localPosition.y, -0.1f);
			num2.transform.localPosition = new Vector3(20, num2.transform.localPosition.y, -0.1f);
		}
	}

	public void SetFallDown(bool rightAnswer)
	{
		// Only a labelled orange can start falling, so a repeated call in the same round is
		// ignored.
		if(state == 1)
		{
			state = 2;
			isRightAnswer = rightAnswer;
			
			normal.SetActive(true);
			pressed.SetActive(false);
			
			transform.position = new Vector3(transform.position.x, transform.position.y, -5);
		}
	}

	public void Reset()
	{
		state = 0;
		isDown = false;

		// Reactivates the orange that hid itself at the end of its fall.
		gameObject.SetActive(true);
		transform.position = orgPos;

		small.SetActive(true);
		normal.SetActive(false);
		pressed.SetActive(false);

		num1.gameObject.SetActive(false);
		num2.gameObject.SetActive(false);
	}
}
