/*
 * Drives the monkey as a per-frame state machine. Update advances only the Moving, Turning and
 * Catching states. While Moving, it walks back and forth across a fixed band and turns in three
 * timed frames at each edge. SetMonkeyCatch switches it to a fast run toward a point beside an
 * orange, and on arrival it sends OnMonkeyReachThePoint to the manager object. The speech bubble
 * of digits or a letter is mirrored together with the monkey so that it stays readable whichever
 * way the monkey faces.
 */
using UnityEngine;

public class MonkeyAct : MonoBehaviour 
{
	public enum MonkeyDirection
	{
		Left = 0,
		Right
	}
	
	public enum MonkeyState
	{
		Wanting = 0,
		Moving,
		Turning,
		Catching,
		Waiting,
		Happy,
		Sad
	}
	
	/// <summary>
	/// Update acts only in Moving, Turning and Catching; the other states leave the monkey still
	/// until the manager calls one of the Set methods.
	/// </summary>
	private MonkeyState state;
	private MonkeyDirection dir;
	public GameObject manager;
	public exSpriteAnimation animCtrl;
	public exSpriteAnimation alphabet;
	public exSpriteAnimation num1;
	public exSpriteAnimation num2;
	public GameObject wantBlock;

	/// <summary>
	/// Walking speed in world units per second; the monkey walks between x = -330 and x = +330.
	/// </summary>
	private int moveSpeed = 100;
	private int maxXPos = 330;
	/// <summary>
	/// Catch runs move five times faster than walking.
	/// </summary>
	private int catchSpeed = 500;
	/// <summary>
	/// World x at which a catch run stops, 80 units to one side of the orange.
	/// </summary>
	private int catchPos;
	private float timeTick;
	private int turnIdx;
	private int answer;

	/// <summary>
	/// Set when the catch point lies past the orange in the current walking direction, so the
	/// monkey must turn back to face it on arrival.
	/// </summary>
	private bool isNeedTurn;
	private bool isFirstEnter;
	private float wantBlockTime;

	void Start () 
	{
		
	}

	void Update () 
	{
		switch(state)
		{
		case MonkeyState.Moving:
			OnMonkeyMoving();
			break;
		case MonkeyState.Turning:
			OnMonkeyTurning();
			break;
		case MonkeyState.Catching:
			OnMonkeyCatching();
			break;
		}
	}

	public void SetWantAlphabet(int letter)
	{
		wantBlock.SetActive(true);
		alphabet.gameObject.SetActive(true);
		num1.gameObject.SetActive(false);
		num2.gameObject.SetActive(false);

		// The bubble stays visible for 3 seconds of walking; OnMonkeyMoving counts this down and
		// then hides it.
		wantBlockTime = 3;

		alphabet.SetFrame(alphabet.GetCurrentAnimation().name, letter);

		// The monkey is mirrored by a negative x scale when it faces right, so the bubble contents
		// get the opposite scale to read normally.
		if(dir == MonkeyDirection.Left)
		{
			alphabet.transform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			alphabet.transform.localScale = new Vector3(-1, 1, 1);
		}
	}

	public void SetWantNum(int num)
	{
		wantBlock.SetActive(true);
		alphabet.gameObject.SetActive(false);
		wantBlockTime = 3;

		// Kept so that OnMonkeyTurning knows whether two digits need their sides swapped.
		answer = num;

		if(num < 10)
		{
			num1.gameObject.SetActive(true);
			num2.gameObject.SetActive(false);

			num1.SetFrame(num1.GetCurrentAnimation().name, num);
			num1.transform.localPosition = new Vector3(0, 0, 0);
			
			if(dir == MonkeyDirection.Left)
			{
				num1.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				num1.transform.localScale = new Vector3(-1, 1, 1);
			}
		}
		else
		{
			num1.gameObject.SetActive(true);
			num2.gameObject.SetActive(true);
			
			// Two digits are shown as tens and units; for example, 27 sets num1 to frame 2 and
			// num2 to frame 7.
			num1.SetFrame(num1.GetCurrentAnimation().name, num / 10);
			num2.SetFrame(num2.GetCurrentAnimation().name, num % 10);

			if(dir == MonkeyDirection.Left)
			{
				num1.transform.localPosition = new Vector3(-20, 0, 0);
				num1.transform.localScale = new Vector3(1, 1, 1);
				num2.transform.localPosition = new Vector3(20, 0, 0);
				num2.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				// When the parent is mirrored, local x = +20 lands on screen left, so the tens
				// digit still reads first.
				num1.transform.localPosition = new Vector3(20, 0, 0);
				num1.transform.localScale = new Vector3(-1, 1, 1);
				num2.transform.localPosition = new Vector3(-20, 0, 0);
				num2.transform.localScale = new Vector3(-1, 1, 1);
			}
		}
	}

	public void SetMonkeyMove()
	{
		state = MonkeyState.Moving;
		if(!isFirstEnter)
		{
			animCtrl.Play("MonkeyMove");
		}
	}

	public void SetMonkeyCatch(int xPos)
	{
		state = MonkeyState.Catching;
		// The bubble is hidden before any turn below, so a change of direction here does not need
		// to mirror its digits.
		wantBlock.SetActive(false);

		// Example: with the orange at x = 100 and the monkey at 120 walking left, the monkey is
		// within 80 units, so catchPos = 20; it runs past the orange and then turns to face it.
		if(transform.position.x >= xPos - 80 && transform.position.x <= xPos + 80)
		{
			isNeedTurn = true;
			
			if(dir == MonkeyDirection.Left)
			{
				catchPos = xPos - 80;
			}
			else
			{
				catchPos = xPos + 80;
			}
		}
		else
		{
			isNeedTurn = false;
			if(dir == MonkeyDirection.Left)
			{
				// Walking left and already right of the orange: it keeps going and stops 80 units
				// before it, at xPos + 80, facing it.
				if(transform.position.x > xPos)
				{
					catchPos = xPos + 80;
					
				}
				else
				{
					// Walking left but the orange lies to the right: it flips to face right and
					// stops at xPos - 80.
					catchPos = xPos - 80;
					transform.localScale = new Vector3(-1, 1, 1);
					dir = MonkeyDirection.Right;
				}
			}
			else
			{
				if(transform.position.x < xPos)
				{
					catchPos = xPos - 80;
					
				}
				else
				{
					catchPos = xPos + 80;
					transform.localScale = new Vector3(1, 1, 1);
					dir = MonkeyDirection.Left;
				}
			}
		}

		animCtrl.Play("MonkeyCatch");
	}

	public void SetMonkeySuccess()
	{
		state = MonkeyState.Happy;
		isFirstEnter = false;
		animCtrl.Play("MonkeySuccess");
	}

	public void SetMonkeyFail()
	{
		state = MonkeyState.Sad;
		wantBlock.SetActive(false);
		isFirstEnter = false;
		animCtrl.Play("MonkeyFail");
	}

	private void OnMonkeyMoving()
	{
		// The bubble timer only counts down while walking, so time spent turning does not shorten
		// the bubble.
		if(wantBlockTime > 0)
		{
			wantBlockTime -= Time.deltaTime;
			if(wantBlockTime <= 0)
			{
				wantBlockTime = 0;
				if(isFirstEnter == true)
				{
					isFirstEnter = false;
					SetMonkeyMove();
				}
				wantBlock.SetActive(false);
			}
		}

		// While isFirstEnter is set, the monkey stays in place until the bubble time runs out.
		if(isFirstEnter == true && wantBlockTime > 0)
		{
			return;
		}

		Vector3 pos = transform.position;

		if(dir == MonkeyDirection.Left)
		{
			pos.x -= moveSpeed * Time.deltaTime;
			// At the band edge the position is clamped, and the Move animation is stopped so that
			// the Turn frames can be stepped by hand.
			if(pos.x <= -maxXPos)
			{
				pos.x = -maxXPos;
				state = MonkeyState.Turning;
				timeTick = 0;
				turnIdx = 0;
				animCtrl.Stop();
				animCtrl.SetFrame("MonkeyTurn", turnIdx);
			}
		}
		else
		{
			pos.x += moveSpeed * Time.deltaTime;
			if(pos.x >= maxXPos)
			{
				pos.x = maxXPos;
				state = MonkeyState.Turning;
				timeTick = 0;
				turnIdx = 0;
				animCtrl.Stop();
				animCtrl.SetFrame("MonkeyTurn", turnIdx);
			}
		}

		transform.position = pos;
	}

	private void OnMonkeyTurning()
	{
		timeTick += Time.deltaTime;
		// Each turn frame lasts 0.15 s; frame index 3 is never shown, and reaching it returns the
		// monkey to walking, so a turn takes about 0.45 s.
		if(timeTick >= 0.15f)
		{
			timeTick = 0;
			turnIdx++;
			if(turnIdx == 3)
			{
				turnIdx = 0;
				state = MonkeyState.Moving;
				animCtrl.Play("MonkeyMove");
			}
			else
			{
				// The actual flip happens on the middle frame: direction, body scale and, if the
				// bubble is showing, the mirrored digits and the swapped two-digit positions.
				if(turnIdx == 2)
				{
					if(dir == MonkeyDirection.Left)
					{
						dir = MonkeyDirection.Right;
						transform.localScale = new Vector3(-1, 1, 1);
						if(wantBlock.activeSelf)
						{
							alphabet.transform.localScale = new Vector3(-1, 1, 1);
							num1.transform.localScale = new Vector3(-1, 1, 1);
							num2.transform.localScale = new Vector3(-1, 1, 1);

							if(answer >= 10)
							{
								num1.transform.localPosition = new Vector3(20, 0, 0);
								num2.transform.localPosition = new Vector3(-20, 0, 0);
							}
						}
					}
					else
					{
						dir = MonkeyDirection.Left;
						transform.localScale = new Vector3(1, 1, 1);

						if(wantBlock.activeSelf)
						{
							alphabet.transform.localScale = new Vector3(1, 1, 1);
							num1.transform.localScale = new Vector3(1, 1, 1);
							num2.transform.localScale = new Vector3(1, 1, 1);

							if(answer >= 10)
							{
								num1.transform.localPosition = new Vector3(-20, 0, 0);
								num2.transform.localPosition = new Vector3(20, 0, 0);
							}
						}
					}
				}
				animCtrl.SetFrame("MonkeyTurn", turnIdx);
			}
		}
	}

	private void OnMonkeyCatching()
	{
		Vector3 pos = transform.position;
		
		if(dir == MonkeyDirection.Left)
		{
			pos.x -= catchSpeed * Time.deltaTime;
			if(pos.x <= catchPos)
			{
				pos.x = catchPos;
				// Overshoot past catchPos is clamped; because SendMessage calls the manager before
				// this method returns, and the manager moves the monkey to Happy, the arrival
				// message is sent only once.
				if(isNeedTurn)
				{
					dir = MonkeyDirection.Right;
					transform.localScale = new Vector3(-1, 1, 1);
				}
				manager.SendMessage("OnMonkeyReachThePoint");
			}
		}
		else
		{
			pos.x += catchSpeed * Time.deltaTime;
			if(pos.x >= catchPos)
			{
				pos.x = catchPos;
				if(isNeedTurn)
				{
					dir = MonkeyDirection.Left;
					transform.localScale = new Vector3(1, 1, 1);
				}
				manager.SendMessage("OnMonkeyReachThePoint");
			}
		}
		
		transform.position = pos;
	}
}
