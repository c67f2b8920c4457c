/*
 * Runs the apple-only letter quiz, sharing the round phase with other scenes through the static
 * Manager.mode. Start waits two seconds; then SetQuestion picks and announces a target through
 * SetWantBlock, labels three apples and starts the answer clock. CheckAppleAnswer judges a tap,
 * and the catch or the falls report back through DropOver. DropOver resets the apples and calls
 * OnDroppingOver, which rates the level after 30 rounds or asks the next question. The answer
 * clock gives 8, 7 or 6 seconds by difficulty.
 */
using UnityEngine;

public class ManagerApple : MonoBehaviour {

    public MonkeyAct monkeyCtrl;
    public Clock clockCtrl;
    public RecordBoard recordCtrl;
    public SoundControl soundCtrl;

    public AppleAct[] apples;

    /// <summary>
    /// Correct catches this level, rated against goalLevel at the end.
    /// </summary>
    private int rightNum = 0;
    
    private int score = 0;

    private float timeTick;

    private int timeCount;

    private int answerCount;

    /// <summary>
    /// Apple indices and letters for the current question; element 0 of each is the answer apple
    /// and the wanted letter.
    /// </summary>
    private int[] answerIdx = new int[3];
    private int[] answers = new int[3];

    private int lastAlphabet = 0;

    //答案是否正确
    private bool isRight;
    //是否是第一次进入
    private bool isFirstEnter;
    //是否出现游戏结束了。
    private bool isGameOver;
    
    //游戏结束需要到达的分数
    private int goalLevel = 30;
    //时间最大值
    private int[] timeMax = new int[3] { 8, 7, 6 };

    /// <summary>
    /// Exclusive bounds for random values; letters take 0 to 25 from the first entry.
    /// </summary>
    int[] questionNum = new int[2] {26,31};

	/// <summary>
	/// Sets Waiting, so Update runs no clock until SetQuestion, called by name through Invoke two
	/// seconds later, sets Running.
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
        // Escape is ignored once isGameOver is set at the end of the level.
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
    /// Times out after timeMax whole seconds: the three apples fall as misses and the mode becomes
    /// Dropping, which stops the ticking. Those three falls then close the round in DropOver.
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
                Manager.mode =Manager.RunningMode.Dropping;
                isRight = false;

                monkeyCtrl.SetMonkeyFail();
                for (int i = 0; i < 3; i++)
                {
                    apples[answerIdx[i]].SetFallDown(false);
                }
            }
            clockCtrl.SetTimeNumber(timeCount);
        }
    }


	/// <summary>
	/// Fills answerIdx and answers the same way SetWantBlock does, then sets the clock and labels
	/// the apples; while isFirstEnter is true, SetWantBlock keeps these picks instead of drawing
	/// new ones.
	/// </summary>
	void OnFirstEnter()
    {
        int arrayLength = apples.Length;
        //生成题目陷阱水果ID
        answerIdx[0] = Random.Range(0, arrayLength);
        do
        {
            answerIdx[1] = Random.Range(0, arrayLength);
        }
        while (answerIdx[0] == answerIdx[1]);

        do
        {
            answerIdx[2] = Random.Range(0, arrayLength);
        }
        while (answerIdx[0] == answerIdx[2] || answerIdx[1] == answerIdx[2]);

        //题目类型随机
        arrayLength = questionNum[0];
        //需要达到的目标随机
        do
        {
            answers[0] = Random.Range(0, arrayLength);
        }
        while (answers[0] == lastAlphabet);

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

        timeCount = timeMax[Difficulty.difficulty];

        clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);
        //设置对应ID的类型和题目
        for (int i = 0; i < 3; i++)
        {
            apples[answerIdx[i]].SetLetter(answers[i]);
        }


    }


    /// <summary>
    /// Draws three distinct apple indices and three distinct letters, the first differing from
    /// lastAlphabet. If isFirstEnter is set, it skips the draw and clears the flag instead. Either
    /// way it shows and speaks answers[0], the wanted letter. It needs at least three apples, or
    /// the index loops never end.
    /// </summary>
    void SetWantBlock()
    {
        int arrayLength = apples.Length;

        if (!isFirstEnter)
        {
            //生成题目陷阱水果ID
            answerIdx[0] = Random.Range(0, arrayLength);
            do
            {
                answerIdx[1] = Random.Range(0, arrayLength);
            }
            while (answerIdx[0] == answerIdx[1]);

            do
            {
                answerIdx[2] = Random.Range(0, arrayLength);
            }
            while (answerIdx[0] == answerIdx[2] || answerIdx[1] == answerIdx[2]);

            //题目类型随机
            arrayLength = questionNum[0];

            //需要达到的目标随机
            do
            {
                answers[0] = Random.Range(0, arrayLength);
            }
            while (answers[0] == lastAlphabet);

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
        }
        else
        {
            isFirstEnter = false;
        }
        
        monkeyCtrl.SetWantAlphabet(answers[0]);
        soundCtrl.PlayAlpha(answers[0]);
        
    }

    /// <summary>
    /// Counts the round. At 30 it rates rightNum out of 30 (20 right gives 2000 / 30 = 66, two
    /// stars) and ends the level; otherwise it shows the next round number and asks the next
    /// question right away.
    /// </summary>
    void OnDroppingOver()
    {
        score++;

        if(score == goalLevel)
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

            // Stops the Escape handling in Update from here on.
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
    /// A right tap sends the monkey toward the answer apple; a wrong one drops all three apples as
    /// misses. The tapped letter is spoken either way.
    /// </summary>
    public void CheckAppleAnswer(int letter)
    {
        if(answers[0] == letter)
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

            monkeyCtrl.SetMonkeyFail();
        }
        soundCtrl.PlayAlpha(letter);
    }

    /// <summary>
    /// A right round has only one fall, because OnMonkeyReachThePoint drops only the caught apple,
    /// so it ends on the first call. A wrong or timed-out round drops three apples and ends on the
    /// third. The fail sound plays on the first fall of a wrong round.
    /// </summary>
    public void DropOver(bool isRightAnswer)
    {
        answerCount++;
         bool isOver = false;
        if (answerCount == 1)
        {
            if (!isRight)
            {
                soundCtrl.PlayFail();
            }
            else
            {
                isOver = true;   
            }
        }else if(answerCount==3){
             isOver = true;
        }
        if(isOver == true)
        {
            answerCount = 0;

            for (int i = 0; i < 3; i++)
            {
                apples[answerIdx[i]].Reset();
            }

            // Stored before OnDroppingOver so the next SetWantBlock avoids repeating this letter.
            lastAlphabet = answers[0];

            OnDroppingOver();
        }

        if (isRightAnswer)
        {
            soundCtrl.PlaySuccess();
        }
    }

    /// <summary>
    /// Only the answer apple falls, marked as caught; the decoys stay up until DropOver resets
    /// them.
    /// </summary>
    public void OnMonkeyReachThePoint()
    {
        apples[answerIdx[0]].SetFallDown(true);
        
        monkeyCtrl.SetMonkeySuccess();

    }

    /// <summary>
    /// SetWantBlock runs first, so the labels written below are the fresh picks; the clock then
    /// restarts at timeMax.
    /// </summary>
    void SetQuestion()
    {
        Manager.mode = Manager.RunningMode.Running;

        SetWantBlock();

        timeCount = timeMax[Difficulty.difficulty];
        
        clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);

        monkeyCtrl.SetMonkeyMove();

        for (int i = 0; i < 3; i++)
        {
            apples[answerIdx[i]].SetLetter(answers[i]);
        }
    }
}
