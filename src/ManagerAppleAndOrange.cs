/*
 * Runs a quiz that alternates each round between apples with letters and oranges with numbers,
 * sharing the round phase through the static Manager.mode. Each round labels four fruits of the
 * current kind, one carrying the target, and starts the answer clock. A tap goes to
 * CheckAppleAnswer or CheckOrangeAnswer, and the falls report back through DropOver. DropOver
 * resets the fruits, flips fruitMode and calls OnDroppingOver, which asks the next question or,
 * after 50 rounds, rates the level.
 */
using UnityEngine;

public class ManagerAppleAndOrange : MonoBehaviour {

    public MonkeyAct monkeyCtrl;
    public Clock clockCtrl;
    public RecordBoard recordCtrl;
    public SoundControl soundCtrl;

    public AppleAct[] apples;
    public OrangeAct[] oranges;

    /// <summary>
    /// Correct catches this level, rated against goalLevel at the end.
    /// </summary>
    private int rightNum = 0;

    /// <summary>
    /// Kind asked in the current round; it starts at Apple and flips after every round, so 50
    /// rounds give 25 of each.
    /// </summary>
    public enum FruitMode
    {
        Apple,
        Orange
    }
    //当前的水果模式
    private FruitMode fruitMode = FruitMode.Apple;
    
    private int score = 0;

    private float timeTick;

    private int timeCount;

    private int answerCount;
    //固定出题的数组
    private int[] answerIdx = new int[4];
    /// <summary>
    /// Four values per round: element 0 is the target shown on fruit answerIdx[0], and the rest are
    /// distinct decoys.
    /// </summary>
    private int[] answers = new int[4];

    private int lastAnswer = 0;

    private bool isRight;
    //是否是第一次进入
    private bool isFirstEnter;
    //是否出现游戏结束了。
    private bool isGameOver;

    //游戏结束需要到达的分数
    private int goalLevel = 50;
    //时间最大值
    private int[] timeMax = new int[3] { 8, 7, 6 };

    /// <summary>
    /// Exclusive bounds for random values: letters 0 to 25, numbers 0 to 30.
    /// </summary>
    int[] questionNum = new int[2] { 26,31};

	/// <summary>
	/// Starts in Waiting; the clock stays idle until the Invoke two seconds later calls
	/// SetQuestion.
	/// </summary>
	void Start () {
        Application.targetFrameRate = -1;
        Input.multiTouchEnabled = false;
        SPG_TouchUpdate.InitStance();
        com_public.InitStancePause();
        Manager.mode = Manager.RunningMode.Waiting;

        rightNum = 0;

        timeCount = timeMax[Difficulty.difficulty];
        clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);

        score = 0;
        recordCtrl.SetScore(score + 1);
        Invoke("SetQuestion", 2);
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape) && !isGameOver)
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
        switch (Manager.mode)
        {
            case Manager.RunningMode.Running:
                OnTimeTick();
                break;
        }
	}

    /// <summary>
    /// On timeout, all four fruits of the current kind fall as misses and Dropping stops the
    /// ticking; those four falls end the round in DropOver.
    /// </summary>
    void OnTimeTick()
    {
        timeTick += Time.deltaTime;
        if(timeTick >= 1.0f)
        {
            timeTick = 0;
            timeCount--;
            if(timeCount == 0)
            {
                Manager.mode = Manager.RunningMode.Dropping;
                isRight = false;
                
                monkeyCtrl.SetMonkeyFail();
                if(fruitMode == FruitMode.Apple)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        apples[answerIdx[i]].SetFallDown(false);
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        oranges[answerIdx[i]].SetFallDown(false);
                    }
                }
            }
            clockCtrl.SetTimeNumber(timeCount);
        }
    }


	void OnFirstEnter()
    {
       
    }


    /// <summary>
    /// Splits the fruit slots into halves using oranges.Length, also for apples, so the apple array
    /// needs at least as many entries. Two distinct indices come from the lower half and two from
    /// the upper: with 8 oranges, answerIdx[0] and [1] fall in 0 to 3 and [2] and [3] in 4 to 7, so
    /// the target always sits in the lower half.
    /// </summary>
    void SetWantBlock()
    {
        int arrayLength = oranges.Length;
        arrayLength /= 2;

        if (!isFirstEnter)
        {
            //生成题目陷阱水果ID
            answerIdx[0] = Random.Range(0, arrayLength);
            do
            {
                answerIdx[1] = Random.Range(0, arrayLength);
            }
            while (answerIdx[0] == answerIdx[1]);
            // Upper half; each half needs at least two slots, or the do-while loops never end.
            answerIdx[2] = Random.Range(arrayLength, arrayLength*2);
            do
            {
                answerIdx[3] = Random.Range(arrayLength, arrayLength * 2);
            }
            while (answerIdx[3] == answerIdx[2]);
            //题目类型随机
            if (fruitMode == FruitMode.Apple)
            {
                arrayLength = questionNum[0];
            }
            else
            {
                arrayLength = questionNum[1];
            }

            //需要达到的目标随机
            // lastAnswer comes from the other fruit kind's round, so it only stops a repeat of
            // that value, not of the last letter or number asked.
            do
            {
                answers[0] = Random.Range(0, arrayLength);
            }
            while (answers[0] == lastAnswer);

            do
            {
                answers[1] = Random.Range(0, arrayLength);
            }
            while (answers[0] == answers[1]);

            do
            {
                answers[2] = Random.Range(0, arrayLength);
            }
            while (answers[0] == answers[2] || answers[1] == answers[2]);

            do
            {
                answers[3] = Random.Range(0, arrayLength);
            }
            while (answers[0] == answers[3] || answers[1] == answers[3] || answers[2] == answers[3]);

        }
        else
        {
            isFirstEnter = false;
        }
        
        // Only the target is shown and spoken here; the fruits are labeled afterwards in
        // SetQuestion.
        if (fruitMode == FruitMode.Apple)
        {
            monkeyCtrl.SetWantAlphabet(answers[0]);
            soundCtrl.PlayAlpha(answers[0]);
        }
        else
        {
            monkeyCtrl.SetWantNum(answers[0]);
            soundCtrl.PlayNumber(answers[0]);
        }
    }

   
    /// <summary>
    /// Counts the round. After 50 rounds it rates rightNum out of 50: 40 right gives 4000 / 50 =
    /// 80, three stars; 39 gives 78, two.
    /// </summary>
    void OnDroppingOver()
    {
        score++;

        if (score == goalLevel)
        {
            int starNum = 0;
            int effectType = 0;
            int rate = 0;

            rate = rightNum * 100 / goalLevel;

            if (rate == 0)
            {
                starNum = 0;
                effectType = -1;
            }
            else if (rate > 0 && rate < 30)
            {
                starNum = 1;
                effectType = 0;
            }
            else if (rate < 80)
            {
                starNum = 2;
                effectType = 1;
            }
            else if (rate >= 80 && rate <= 100)
            {
                starNum = 3;
                effectType = 2;
            }

            com_public.InitStanceScore(starNum, effectType, rate * 100);

            isGameOver = true;
            Manager.mode = Manager.RunningMode.LevelComplete;
            monkeyCtrl.animCtrl.Stop();

            soundCtrl.StopMusic();
            return;
        }
        else
        {
            recordCtrl.SetScore(score + 1);
            SetQuestion();
        }
    }

    /// <summary>
    /// A wrong letter drops all four apples as misses; a right one sends the monkey to the answer
    /// apple. The tapped letter is spoken either way.
    /// </summary>
    public void CheckAppleAnswer(int letter)
    {
        if (answers[0] == letter)
        {
            Manager.mode = Manager.RunningMode.Catching;
            isRight = true;
            rightNum++;
            monkeyCtrl.SetMonkeyCatch((int)apples[answerIdx[0]].transform.position.x);
        }
        else
        {
            Manager.mode = Manager.RunningMode.Dropping;
            isRight = false;

            apples[answerIdx[0]].SetFallDown(false);
            apples[answerIdx[1]].SetFallDown(false);
            apples[answerIdx[2]].SetFallDown(false);
            apples[answerIdx[3]].SetFallDown(false);

            monkeyCtrl.SetMonkeyFail();
        }

        soundCtrl.PlayAlpha(letter);
    }

    /// <summary>
    /// Orange twin of CheckAppleAnswer; it compares against answers[0] and speaks the tapped
    /// number.
    /// </summary>
    public void CheckOrangeAnswer(int num)
    {
        if (answers[0] == num)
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

            oranges[answerIdx[0]].SetFallDown(false);
            oranges[answerIdx[1]].SetFallDown(false);
            oranges[answerIdx[2]].SetFallDown(false);
            oranges[answerIdx[3]].SetFallDown(false);

            monkeyCtrl.SetMonkeyFail();
        }

        soundCtrl.PlayNumber(num);
    }

    /// <summary>
    /// A caught round ends on its first fall, because OnMonkeyReachThePoint drops only the answer
    /// fruit. A wrong or timed-out round drops four fruits and ends on the fourth.
    /// </summary>
    public void DropOver(bool isRightAnswer)
    {
        answerCount++;
        bool isOver = false;
        if(answerCount == 1)
        {
            if (!isRight)
            {
                soundCtrl.PlayFail();
            }
            else
            {
                isOver = true;
            }
        }else if(answerCount == 4){
            isOver = true;
        }
        if(isOver == true)
        {
            answerCount = 0;
            // Resets the kind just played, using the current answerIdx, before the flip takes
            // effect; SetQuestion, reached through OnDroppingOver, then draws new picks for the
            // other kind.
            if (fruitMode == FruitMode.Apple)
            {
                fruitMode = FruitMode.Orange;
                for (int i = 0; i < 4; i++)
                {
                    apples[answerIdx[i]].Reset();
                }
            }
            else
            {
                fruitMode = FruitMode.Apple;
                for (int i = 0; i < 4; i++)
                {
                    oranges[answerIdx[i]].Reset();
                }
            }

            lastAnswer = answers[0];

            OnDroppingOver();
        }

        // When the round ended above, this sound comes after the next target has already been
        // spoken.
        if (isRightAnswer)
        {
            soundCtrl.PlaySuccess();
        }
    }

    /// <summary>
    /// Only the answer fruit of the current kind falls, marked as caught; the decoys are reset
    /// later in DropOver.
    /// </summary>
    public void OnMonkeyReachThePoint()
    {
        if(fruitMode == FruitMode.Apple)
        {
            apples[answerIdx[0]].SetFallDown(true);
        }
        else
        {
            oranges[answerIdx[0]].SetFallDown(true);
        }
        
        monkeyCtrl.SetMonkeySuccess();

    }

    /// <summary>
    /// Picks and announces through SetWantBlock first, then restarts the clock and writes
    /// answers[i] onto fruit answerIdx[i] of the current kind.
    /// </summary>
    void SetQuestion()
    {
        Manager.mode = Manager.RunningMode.Running;

        SetWantBlock();

        timeCount = timeMax[Difficulty.difficulty];
        
        clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);

        monkeyCtrl.SetMonkeyMove();

        if (fruitMode == FruitMode.Apple)
        {
            for (int i = 0; i < 4; i++)
            {
                apples[answerIdx[i]].SetLetter(answers[i]);
            }
        }
        else
        {
            for (int i = 0; i < 4; i++)
            {
                oranges[answerIdx[i]].SetNumber(answers[i]);
            }
        }
    }
}
