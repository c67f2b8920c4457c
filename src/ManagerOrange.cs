/*
 * Runs one round-based number game of 40 questions in which the player taps the orange showing the
 * number the monkey wants. Start waits two seconds and then calls SetQuestion, which picks the
 * numbers, restarts the countdown, starts the monkey walking and labels three oranges. A tapped
 * orange reports back through CheckOrangeAnswer. A right tap sends the monkey to catch the target,
 * and OnMonkeyReachThePoint then drops it. A wrong tap or a timeout drops all three oranges. Each
 * orange that lands calls DropOver, and once the round's drops are counted OnDroppingOver either
 * starts the next question or scores the game. Manager.mode gates the countdown and the taps
 * throughout.
 */
using UnityEngine;

public class ManagerOrange : MonoBehaviour 
{
	public MonkeyAct monkeyCtrl;
	public Clock clockCtrl;
	public RecordBoard recordCtrl;
	public SoundControl soundCtrl;
	public OrangeAct[] oranges;
	/// <summary>
	/// Indexes into oranges of the three oranges used this round; slot 0 is the orange that carries
	/// the target number.
	/// </summary>
	private int[] answerIdx = new int[3];
	/// <summary>
	/// answers[i] is the number shown on oranges[answerIdx[i]]; answers[0] is the target the monkey
	/// asks for, and the other two are distractors.
	/// </summary>
	private int[] answers = new int[3];

	private int goalLevel = 40;
	private int rightNum;
	private int score;
	private float timeTick;
	/// <summary>
	/// Seconds allowed per question, indexed by Difficulty.difficulty, so that value must be 0, 1
	/// or 2.
	/// </summary>
	private int[] timeMax = new int[3]{8, 7, 6};
	private int timeCount;
	private int[] questionNum = new int[2]{26, 31};
	
	private int answerCount;
	private int lastNumber;
	private bool isRight;
	private bool isFirstEnter;
	private bool isGameOver;

	void Start()
	{
		Application.targetFrameRate = -1;
		Input.multiTouchEnabled = false;
        SPG_TouchUpdate.InitStance();
		com_public.InitStancePause();

		// Waiting keeps the countdown and the orange taps idle until the delayed SetQuestion
		// switches the mode to Running.
		Manager.mode = Manager.RunningMode.Waiting;

		rightNum = 0;
		timeCount = timeMax[Difficulty.difficulty];
		clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);
		score = 0;
		// The board shows the 1-based number of the current question, not the count of right
		// answers.
		recordCtrl.SetScore(score+1);
		Invoke("SetQuestion", 2);
	}

	void Update()
	{
		// Escape toggles pause except after game over; the early return skips the countdown for
		// the frame in which pause changes.
		if( Input.GetKeyDown(KeyCode.Escape) && !isGameOver ) 
		{
			if (!com_public.IsPause())
			{
				com_public.InitPauseView();
			}
			else
			{
				com_public.setTimeOne();
				com_public.setGameResume();
				com_public.InitStancePause();
			}
			return;
		}
		if (com_public.IsPause())
		{
			return;
		}

		switch(Manager.mode)
		{
		case Manager.RunningMode.Running:
			// The countdown runs only in Running, so it stops as soon as a tap or a timeout moves
			// the mode to Catching or Dropping.
			OnTimeTick();
			break;
		}
	}

	private void OnTimeTick()
	{
		timeTick += Time.deltaTime;
		// Each full second of accumulated frame time takes one from timeCount; resetting to 0
		// rather than subtracting 1 drops the leftover fraction.
		if(timeTick >= 1)
		{
			timeTick = 0;
			timeCount--;
			// On reaching zero the question counts as failed: all three oranges fall as wrong
			// answers, and their landings end the round through DropOver.
			if(timeCount == 0)
			{
				Manager.mode = Manager.RunningMode.Dropping;
				isRight = false;
				monkeyCtrl.SetMonkeyFail();
				for(int i = 0; i < 3; i++)
				{
					oranges[answerIdx[i]].SetFallDown(false);
				}
			}
			clockCtrl.SetTimeNumber(timeCount);
		}
	}

	private void OnFirstEnter()
	{
		int num = oranges.Length;

		// The do-while loops keep redrawing until the three indexes are distinct, so oranges needs
		// at least three entries or the loops never end.
		answerIdx[0] = Random.Range(0, num);
		do
		{
			answerIdx[1] = Random.Range(0, num);
		}
		while(answerIdx[0] == answerIdx[1]);
		
		do
		{
			answerIdx[2] = Random.Range(0, num);
		}
		while(answerIdx[0] == answerIdx[2] || answerIdx[1] == answerIdx[2]);

        // Random.Range with int bounds excludes the upper bound, so numbers run from 0 to 30.
        num = questionNum[1];

		do
		{
			// The new target is never the same as the previous question's target, which DropOver
			// saves in lastNumber.
			answers[0] = Random.Range(0, num);
		}
		while(answers[0] == lastNumber);
		
		do
		{
			answers[1] = Random.Range(0, num);
		}
		while(answers[0] == answers[1]);
		
		do
		{
			answers[2] = Random.Range(0, num);
		}
		while(answers[0] == answers[2] || answers[1] == answers[2]);

		timeCount = timeMax[Difficulty.difficulty];
		clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);

		for(int i = 0; i < 3; i++)
		{
			oranges[answerIdx[i]].SetNumber(answers[i]);
		}
	}

	private void SetWantBlock()
	{
		int num = oranges.Length;
		
		// When isFirstEnter is set, the numbers already chosen are kept and only the flag is
		// cleared.
		if(!isFirstEnter)
		{
			answerIdx[0] = Random.Range(0, num);
			do
			{
				answerIdx[1] = Random.Range(0, num);
			}
			while(answerIdx[0] == answerIdx[1]);
			
			do
			{
				answerIdx[2] = Random.Range(0, num);
			}
			while(answerIdx[0] == answerIdx[2] || answerIdx[1] == answerIdx[2]);
			
            num = questionNum[1];
			
			do
			{
				answers[0] = Random.Range(0, num);
			}
			while(answers[0] == lastNumber);
			
			do
			{
				answers[1] = Random.Range(0, num);
			}
			while(answers[0] == answers[1]);
			
			do
			{
				answers[2] = Random.Range(0, num);
			}
			while(answers[0] == answers[2] || answers[1] == answers[2]);
			
		}
		else
		{
			isFirstEnter = false;
		}

		// The monkey's bubble and the spoken number both use the target, answers[0].
		monkeyCtrl.SetWantNum(answers[0]);
        soundCtrl.PlayNumber(answers[0]);
	}

	private void OnDroppingOver()
	{
		// score counts finished questions, right or wrong; rightNum counts only right ones.
		score++;
		if(score == goalLevel)
		{
			int stars = 0;
			int effectType = 0;
			int percentage = 0;

			// Integer percentage of right answers; for example, 25 right gives 2500 / 40 = 62,
			// which falls in the 30 to 79 band for 2 stars and effect 1.
			percentage = rightNum * 100 / goalLevel;

			if(percentage == 0)
			{
				stars = 0;
				effectType = -1;
			}
			else if(percentage > 0 && percentage < 30)
			{
				stars = 1;
				effectType = 0;
			}
			else if(percentage < 80)
			{
				stars = 2;
				effectType = 1;
			}
			else if(percentage >= 80 && percentage <= 100)
			{
				stars = 3;
				effectType = 2;
			}
			
			// The percentage is passed multiplied by 100, so 62 is sent as 6200.
			com_public.InitStanceScore(stars, effectType, percentage * 100);
			isGameOver = true;

			Manager.mode = Manager.RunningMode.LevelComplete;
			monkeyCtrl.animCtrl.Stop();
			soundCtrl.StopMusic();
		}
		else
		{
			recordCtrl.SetScore(score+1);
			SetQuestion();
		}
	}

	public void CheckOrangeAnswer(int num)
	{
		// A right tap makes the monkey run to the target orange's x position (cast to int); the
		// orange only falls once the monkey reports that it has arrived.
		if(answers[0] == num)
		{
			Manager.mode = Manager.RunningMode.Catching;
			isRight = true;
			rightNum++;
			monkeyCtrl.SetMonkeyCatch((int)oranges[answerIdx[0]].transform.position.x);
		}
		else
		{
			Manager.mode = Manager.RunningMode.Dropping;
			isRight = false;
			// All three oranges fall as wrong answers, so DropOver has to count three landings.
			oranges[answerIdx[0]].SetFallDown(false);
			oranges[answerIdx[1]].SetFallDown(false);
			oranges[answerIdx[2]].SetFallDown(false);
			monkeyCtrl.SetMonkeyFail();
		}
        // The tapped number is spoken in both cases.
        soundCtrl.PlayNumber(num);
	}
	
	public void DropOver(bool isRightAnswer)
	{
		// answerCount counts landings in this round. After a right answer only the target falls,
		// so the first landing ends the round; after a wrong answer or a timeout the first landing
		// plays the fail sound and the third ends it.
		answerCount++;
		bool isOver = false;
		
		if(answerCount == 1)
		{
			if(!isRight)
			{
                soundCtrl.PlayFail();
			}
			else
			{
				isOver = true;
			}
		}
		else if(answerCount == 3)
		{
			isOver = true;
		}
		
		if(isOver)
		{
			// Reset before OnDroppingOver, because that call may start the next question straight
			// away.
			answerCount = 0;
			for(int i = 0; i < 3; i++)
			{
				oranges[answerIdx[i]].Reset();
			}
			
			// Saved so that the next target differs from this one.
			lastNumber = answers[0];
			
			OnDroppingOver();
		}

        if(isRightAnswer)
        {
            // Plays after OnDroppingOver, so the success sound can overlap the start of the next
            // question.
            soundCtrl.PlaySuccess();
        }
	}

	public void OnMonkeyReachThePoint()
	{
		// Called by the monkey when it reaches its catch point; the target falls as a right
		// answer, and the monkey leaves the Catching state so that this message is not sent again.
		oranges[answerIdx[0]].SetFallDown(true);
		monkeyCtrl.SetMonkeySuccess();
	}

	private void SetQuestion()
	{
		// Running must be set before the oranges are labelled, because OrangeAct ignores taps in
		// any other mode.
		Manager.mode = Manager.RunningMode.Running;
		SetWantBlock();
		timeCount = timeMax[Difficulty.difficulty];
		clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);
		monkeyCtrl.SetMonkeyMove();
		
		for(int i = 0; i < 3; i++)
		{
			oranges[answerIdx[i]].SetNumber(answers[i]);
		}
	}
}
