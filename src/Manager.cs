/*
 * Runs the letter-and-number fruit quiz for a scene whose kind is set by sceneMode: apples carry
 * letters, oranges carry numbers, and mode 2 asks one of each per round. Each round goes from a
 * Wanting countdown, where SetWantBlock picks the target fruits and announces the wanted answer,
 * to Running, where SetQuestion labels the fruits and the answer clock runs. A tap reaches
 * CheckAppleAnswer or CheckOrangeAnswer, and the monkey either catches or the fruits fall. Each
 * fall reports back through DropOver until OnDroppingOver starts the next round or scores the
 * level. The static mode is also read by the other scene managers.
 */
using UnityEngine;

public class Manager : MonoBehaviour {
    /// <summary>
    /// Round phases kept in the static mode; Update here acts only on Running and Wanting, so
    /// Waiting, Catching, Dropping and LevelComplete stop both clocks until a callback moves the
    /// phase on.
    /// </summary>
    public enum RunningMode
    {
        Waiting,
        Wanting,
        Running,
        Catching,
        Dropping,
        LevelComplete
    }

    /// <summary>
    /// Static, so one value is shared by every manager class and outlives a single scene; each
    /// Start sets it before Update reads it.
    /// </summary>
    public static RunningMode mode = RunningMode.Waiting;

    public int sceneMode;//0:apple、1:orange、2:mix

    public MonkeyAct monkeyCtrl;
    public Clock clockCtrl;
    public RecordBoard recordCtrl;
    public SoundControl soundCtrl;

    public AppleAct[] apples;
    public OrangeAct[] oranges;

    /// <summary>
    /// Unused: the time per question follows Difficulty.difficulty, set on the title.
    /// </summary>
    public static int difficulty = 0;
    /// <summary>
    /// Correct catches this level; Start zeroes it, and OnDroppingOver divides it by the goal to
    /// get the star rate.
    /// </summary>
    public static int rightNum = 0;
    
    //0: 苹果， 1：橘子
    private int fruitMode = 0;
    
    /// <summary>
    /// Completed rounds; the board is given score + 1, the number of the round in play.
    /// </summary>
    private int score = 0;

    /// <summary>
    /// Time gathered toward the next whole-second clock step; it is set back to zero at each step,
    /// so one long frame still counts as a single second.
    /// </summary>
    private float timeTick;

    /// <summary>
    /// Seconds left, shared by the Wanting countdown (starts at 3) and the answer countdown (starts
    /// at timeMax).
    /// </summary>
    private int timeCount;

    /// <summary>
    /// Falls reported through DropOver in the current set; the third one closes the set.
    /// </summary>
    private int answerCount;

    /// <summary>
    /// Indices into apples of the three fruits in play; element 0 is the fruit that carries the
    /// wanted answer.
    /// </summary>
    private int[] answerIdxApple = new int[3];
    /// <summary>
    /// Values written onto those apples element by element; element 0 is the wanted letter, the
    /// others are distinct decoys.
    /// </summary>
    private int[] answersApple = new int[3];

    /// <summary>
    /// Orange counterparts of the two arrays above, filled when an orange prompt is set up.
    /// </summary>
    private int[] answerIdxOrange = new int[3];
    private int[] answersOrange = new int[3];

    /// <summary>
    /// Previous targets, kept so the next letter or number asked differs from the one just asked.
    /// </summary>
    private int lastAlphabet = 0;
    private int lastNumber = 0;

    /// <summary>
    /// Whether the last answer was right; DropOver reads it to play the fail sound once per wrong
    /// set.
    /// </summary>
    private bool isRight;
    /// <summary>
    /// Which kind was caught, so OnMonkeyReachThePoint drops the matching fruit in a mixed scene.
    /// </summary>
    private bool isCatchApple;

    //游戏结束需要到达的分数
    private int[] goalLevel = new int[3] { 30, 40, 50 };
    //时间最大值
    private int[] timeMax = new int[3] { 6, 5, 4 };

    /// <summary>
    /// Exclusive upper bounds for random answers: letters take 0 to 25, numbers 0 to 30.
    /// </summary>
    int[] questionNum = new int[2] { 26, 31 };

	/// <summary>
	/// Zeroes the tally, shows round 1 and enters Wanting through SetWantBlock, so the first prompt
	/// comes with no delay.
	/// </summary>
	void Start () {
        Application.targetFrameRate = -1;
        Input.multiTouchEnabled = false;

        SPG_TouchUpdate.InitStance();
        com_public.InitStancePause();

        mode = RunningMode.Wanting;

        rightNum = 0;

        // Difficulty.difficulty indexes timeMax, so it must be 0, 1 or 2.
        timeCount = timeMax[Difficulty.difficulty];
        clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);

        score = 0;
        recordCtrl.SetScore(score + 1);
        SetWantBlock();
	}
	
	/// <summary>
	/// Escape toggles pause: the first press opens the pause view and the next resumes. No clock
	/// advances while paused or on the frame Escape was pressed.
	/// </summary>
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!com_public.IsPause())
            {
                com_public.InitPauseView();
            }
            else
            {
                //按过有效计时
                com_public.setTimeOne();
                //点击继续
                com_public.setGameResume();
                com_public.InitStancePause();
            }
            return;
        }
        if (com_public.IsPause())
        {
            return;
        }

        switch(mode)
        {
            case RunningMode.Running:
                OnTimeTick();
                break;
            case RunningMode.Wanting:
                OnWantTimeTick();
                break;
        }
	}

    /// <summary>
    /// Answer clock. When timeCount reaches 0, the set counts as wrong: every labeled fruit falls
    /// as a miss and the mode turns to Dropping, which stops the ticking. In a mixed scene both the
    /// apples and the oranges fall.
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
                mode = RunningMode.Dropping;
                isRight = false;
                fruitMode = 1;

                monkeyCtrl.SetMonkeyFail();
                if(sceneMode == 0)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        apples[answerIdxApple[i]].SetFallDown(false);
                    }
                }
                else if(sceneMode == 1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        oranges[answerIdxOrange[i]].SetFallDown(false);
                    }    
                }
                else if(sceneMode == 2)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        apples[answerIdxApple[i]].SetFallDown(false);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        oranges[answerIdxOrange[i]].SetFallDown(false);
                    }    
                }
            }
            // Runs on every whole second, so the clock shows 0 on the step that times out.
            clockCtrl.SetTimeNumber(timeCount);
        }
    }

    /// <summary>
    /// Wanting countdown: SetWantBlock starts it at 3, so it shows 2, 1, 0 and leaves on the fourth
    /// second, when timeCount drops to -1. A mixed scene runs it twice, apples first and then
    /// oranges, before SetQuestion, with fruitMode set back to 0 so the apple half is answered
    /// first.
    /// </summary>
    void OnWantTimeTick()
    {
        timeTick += Time.deltaTime;
        if (timeTick >= 1.0f)
        {
            timeTick = 0;
            timeCount--;
            if (timeCount < 0)
            {
                if (sceneMode != 2 || fruitMode == 1)
                {
                    fruitMode = 0;
                    SetQuestion();
                }
                else
                {
                    fruitMode = 1;
                    SetWantBlock();
                }
            }
            else
            {
                clockCtrl.SetTimeNumber(timeCount);
            }
        }
    }

    /// <summary>
    /// Picks three distinct indices into the array of the kind in play, a target that differs from
    /// the previous one, and two decoys distinct from it and from each other. The do-while loops
    /// need at least three fruits and a value range of at least three, or they never end. Fresh
    /// arrays are built and swapped in, so the other kind's arrays stay as they were.
    /// </summary>
    void SetWantBlock()
    {
        timeCount = 3;
        clockCtrl.SetTimeNumber(3);

        int arrayLength = 0;
        // The apple side is used in an apple scene and for the first (fruitMode 0) prompt of a
        // mixed scene; every other case uses oranges.
        if(sceneMode == 0 || (sceneMode == 2 && fruitMode == 0))
        {
            arrayLength = apples.Length;
        }
        else
        {
            arrayLength = oranges.Length;
        }

        int[] _answerIdx = new int[3];
        int[] _answers = new int[3];
        //生成题目陷阱水果ID
        _answerIdx[0] = Random.Range(0, arrayLength);
        do
        {
            _answerIdx[1] = Random.Range(0, arrayLength);
        }
        while (_answerIdx[0] == _answerIdx[1]);

        do
        {
            _answerIdx[2] = Random.Range(0, arrayLength);
        }
        while (_answerIdx[0] == _answerIdx[2] || _answerIdx[1] == _answerIdx[2]);

        //题目类型随机
        int lastAnswer = 0;
        // From here, arrayLength holds the value range, not the fruit count.
        if(sceneMode == 0 || (sceneMode == 2 && fruitMode == 0))
        {
            arrayLength = questionNum[0];
            lastAnswer = lastAlphabet;
        }
        else
        {
            arrayLength = questionNum[1];
            lastAnswer = lastNumber;
        }
        
        //需要达到的目标随机
        do
        {
            _answers[0] = Random.Range(0, arrayLength);
        }
        while (_answers[0] == lastAnswer);

        do
        {
            _answers[1] = Random.Range(0, arrayLength);
        }
        while (_answers[0] == _answers[1]);

        do
        {
            _answers[2] = Random.Range(0, arrayLength);
        }
        while (_answers[0] == _answers[2] || _answers[1] == _answers[2]);

        //如果陷阱水果类型是苹果
        if(sceneMode == 0 || (sceneMode == 2 && fruitMode == 0))
        {
            // Stores the picks and announces only element 0, on screen and aloud; the fruits are
            // labeled later by SetQuestion.
            answerIdxApple = _answerIdx;
            answersApple = _answers;
            monkeyCtrl.SetWantAlphabet(_answers[0]);
            soundCtrl.PlayAlpha(_answers[0]);
        }
        else
        {
            answerIdxOrange = _answerIdx;
            answersOrange = _answers;
            monkeyCtrl.SetWantNum(_answers[0]);
            soundCtrl.PlayNumber(_answers[0]); 
        }

    }

    /// <summary>
    /// Counts the finished round. Once goalLevel[sceneMode] rounds are done it scores the level;
    /// otherwise it shows the next round number and starts the next Wanting prompt.
    /// </summary>
    void OnDroppingOver()
    {
        mode = RunningMode.Wanting;
        score++;

        if(score == goalLevel[sceneMode])
        {
            int starNum = 0;
            int effectType = 0;
            int rate = 0;

            int g = goalLevel[sceneMode];
            // A mixed round holds two catches, one apple and one orange, so the maximum doubles:
            // with 50 rounds, 70 right gives 70 * 100 / 100 = 70, two stars.
            if(sceneMode == 2)
            {
                g = g * 2;
            }
            // Integer percentage, rounded down: 24 right out of 30 gives 2400 / 30 = 80, three
            // stars; 23 gives 76, two.
            rate = rightNum * 100 / g;
            // Bands: 0 gives no stars and effect -1, 1 to 29 one star, 30 to 79 two, 80 to 100
            // three.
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

            // The rate is passed multiplied by 100, so 80 becomes 8000.
            com_public.InitStanceScore(starNum, effectType, rate * 100);

            // Update does not handle LevelComplete, so both clocks stop from here.
            mode = RunningMode.LevelComplete;
            monkeyCtrl.animCtrl.Stop();
            soundCtrl.StopMusic();
            return;
        }
        else
        {
            recordCtrl.SetScore(score + 1);
            SetWantBlock();
        }
    }

    /// <summary>
    /// Checks a tapped letter against answersApple[0]. If right, the mode becomes Catching, the
    /// tally rises and the monkey heads for the x position of the answer apple, cut to an int;
    /// OnMonkeyReachThePoint then drops the fruits. If wrong, all three apples fall at once as
    /// misses. The tapped letter is spoken either way.
    /// </summary>
    public void CheckAppleAnswer(int letter)
    {
        if(answersApple[0] == letter)
        {
            mode = RunningMode.Catching;
            isRight = true;
            isCatchApple = true;
            rightNum++;
            monkeyCtrl.SetMonkeyCatch((int)apples[answerIdxApple[0]].transform.position.x);
        }
        else
        {
            mode = RunningMode.Dropping;
            isRight = false;

            apples[answerIdxApple[0]].SetFallDown(false);
            apples[answerIdxApple[1]].SetFallDown(false);
            apples[answerIdxApple[2]].SetFallDown(false);

            monkeyCtrl.SetMonkeyFail();
        }

        soundCtrl.PlayAlpha(letter);
    }

    /// <summary>
    /// Orange twin of CheckAppleAnswer; it compares against answersOrange[0] and speaks the tapped
    /// number.
    /// </summary>
    public void CheckOrangeAnswer(int num)
    {
        if (answersOrange[0] == num)
        {
            mode = RunningMode.Catching;
            isRight = true;
            isCatchApple = false;
            rightNum++;
            monkeyCtrl.SetMonkeyCatch((int)oranges[answerIdxOrange[0]].transform.position.x);
        }
        else
        {
            mode = RunningMode.Dropping;
            isRight = false;

            oranges[answerIdxOrange[0]].SetFallDown(false);
            oranges[answerIdxOrange[1]].SetFallDown(false);
            oranges[answerIdxOrange[2]].SetFallDown(false);

            monkeyCtrl.SetMonkeyFail();
        }

        soundCtrl.PlayNumber(num);
    }

    /// <summary>
    /// Called once per fallen fruit, and three falls close a set. The fail sound plays only on the
    /// first fall of a wrong set. The success sound plays for any fall reported as right, after any
    /// round change below.
    /// </summary>
    public void DropOver(bool isRightAnswer)
    {
        answerCount++;

        if(answerCount == 1 && !isRight)
        {
            soundCtrl.PlayFail();
        }

        if(answerCount == 3)
        {
            answerCount = 0;
            
            // Resets both fruit kinds whenever the arrays are non-empty, even when only one kind
            // was used this round, but for the oranges of a mixed round whose apple half is done:
            // they are answered next. The unused kind's index arrays must still be valid.
            if(apples.Length > 0)
            {
                for (int i = 0; i < 3; i++)
                {
                    apples[answerIdxApple[i]].Reset();
                }
            }

            if(oranges.Length > 0 && (sceneMode != 2 || fruitMode == 1))
            {
                for (int i = 0; i < 3; i++)
                {
                    oranges[answerIdxOrange[i]].Reset();
                }
            }

            // Both targets are stored even when only one kind was asked; the other keeps its
            // earlier value.
            lastAlphabet = answersApple[0];
            lastNumber = answersOrange[0];

            // After the apple half of a mixed round, play returns to Running for the orange half
            // without resetting timeCount, so the same clock keeps running; otherwise the round is
            // over.
            if(sceneMode == 2 && fruitMode == 0)
            {
                fruitMode = 1;
                mode = RunningMode.Running;
                monkeyCtrl.SetMonkeyMove();
            }
            else
            {
                fruitMode = 0;
                OnDroppingOver();
            }
        }
        
        if(isRightAnswer)
        {
            soundCtrl.PlaySuccess();
        }
    }

    /// <summary>
    /// Once the monkey stands under the answer fruit, that fruit falls as caught and the two decoys
    /// fall as misses, which gives the three DropOver calls that close the set.
    /// </summary>
    public void OnMonkeyReachThePoint()
    {
        if(sceneMode == 0 || (sceneMode == 2 && isCatchApple))
        {
            apples[answerIdxApple[0]].SetFallDown(true);
            apples[answerIdxApple[1]].SetFallDown(false);
            apples[answerIdxApple[2]].SetFallDown(false);
        }
        else
        {
            oranges[answerIdxOrange[0]].SetFallDown(true);
            oranges[answerIdxOrange[1]].SetFallDown(false);
            oranges[answerIdxOrange[2]].SetFallDown(false);
        }
        
        monkeyCtrl.SetMonkeySuccess();
    }

    /// <summary>
    /// Leaves Wanting: it resets the answer clock to timeMax for the difficulty, moves the monkey
    /// and writes each stored value onto its fruit, so fruit answerIdx[i] shows answers[i]. A mixed
    /// scene labels both kinds at once from the two prompts just given.
    /// </summary>
    void SetQuestion()
    {
        mode = RunningMode.Running;

        timeCount = timeMax[Difficulty.difficulty];
        
        clockCtrl.SetTimeNumber(timeMax[Difficulty.difficulty]);

        monkeyCtrl.SetMonkeyMove();

        if(sceneMode == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                apples[answerIdxApple[i]].SetLetter(answersApple[i]);
            }
        }
        else if(sceneMode == 1)
        {
            for (int i = 0; i < 3; i++)
            {
                oranges[answerIdxOrange[i]].SetNumber(answersOrange[i]);
            }
        }
        else if(sceneMode == 2)
        {
            for (int i = 0; i < 3; i++)
            {
                apples[answerIdxApple[i]].SetLetter(answersApple[i]);
            }

            for (int i = 0; i < 3; i++)
            {
                oranges[answerIdxOrange[i]].SetNumber(answersOrange[i]);
            }
        }
    }
}
