/*
 * Animates a score panel. Start places its parts, fades every child sprite in over 0.5 seconds
 * while a black backdrop fades to half alpha, flies in the earned stars one by one, and shows the
 * result word and score digits. The word, star count and score come from setNumber; Start and the
 * star chain read these values, so setNumber has to be called before Start runs. After 0.8 seconds
 * OnKeyUsed sets the game state to GamePauseing, and after 2.5 seconds OnScorePause calls
 * com_public.setTimeZero.
 */
using UnityEngine;

public class com_score_main : MonoBehaviour {
	private GameObject scoreMain;
	public GameObject scoreBlack;
	public GameObject scoreBg;
	public GameObject scoreWord;
	public GameObject[] scoreNNN = new GameObject[5];
	public GameObject scoreBtn01;
	public GameObject scoreBtn02;
	public GameObject[] scoreStar = new GameObject[3];
	
	public GameObject com_star;
	public GameObject com_star_anim;
	public exAtlas text;
	
	private exSprite[] scoreNum = new exSprite[5];
	
	private exSprite[] childExsprite = null;
	private float fadeSum= 0f;
	private float fadeCount= 0f;
	private bool isfade= false;
	
	private float srcBlack= 0f;
	private float BlackBeginFrame= 0f;
	private float BlackEndFrame= 0.5f;
	private bool BlackIsFade= false;
	private exSprite BlackExsprite= null;
	
	private int howmany_word= 0;
	private int howmany_score= 0;
	/// <summary>
	/// A value of -1 means no stars, so SetStarOne plays its closing sound at once.
	/// </summary>
	private int howmany_star= -1;
	private int star_ptr= 0;
	
	private Vector3 starScaleXishu= Vector3.one;
	/// <summary>
	/// Star start points, offset from the panel position; their end points are the placeholder
	/// stars' world positions taken in Start.
	/// </summary>
	private Vector3[] StarBeginPos= new Vector3[]{new Vector3(-680f, 290f, -2f),
												  new Vector3(-560f, 500f, -2f),
												  new Vector3(-222f, 480f, -2f)};
	private Vector3[] StarEndPos= new Vector3[3];
	
	/// <summary>
	/// Alpha the black backdrop gains over its fade, added to srcBlack, so it ends at 0.5.
	/// </summary>
	private float deltaBlack= 0.5f;
	private string[] word_str= new string[]{"com_score_word_0", "com_score_word_1",
											"com_score_word_2", "com_score_word_3"};
	/// <summary>
	/// Width of each digit sprite, indexed by digit, used to space the score.
	/// </summary>
	private int[] num_wd= new int[]{26, 12, 28, 24, 28, 24, 26, 28, 28, 26};
	private string[] num_str= new string[]{"com_score_num_0", "com_score_num_1",
										   "com_score_num_2", "com_score_num_3",
										   "com_score_num_4", "com_score_num_5",
										   "com_score_num_6", "com_score_num_7",
										   "com_score_num_8", "com_score_num_9"};
	void Start () {
		scoreMain= this.gameObject;
		scoreNum[0]= scoreNNN[0].GetComponent<exSprite>();
		scoreNum[1]= scoreNNN[1].GetComponent<exSprite>();
		scoreNum[2]= scoreNNN[2].GetComponent<exSprite>();
		scoreNum[3]= scoreNNN[3].GetComponent<exSprite>();
		scoreNum[4]= scoreNNN[4].GetComponent<exSprite>();
		
		scoreMain.transform.localPosition= new Vector3(0f, 0f, 10f);
		scoreBg.transform.localPosition= new Vector3(0f, 0f, 0.01f);
		scoreWord.transform.localPosition= new Vector3(0f, 110f, 0f);
		scoreBlack.transform.localPosition= new Vector3(0f, 0f, 0.02f);
		scoreBtn01.transform.localPosition= new Vector3(-6f, -156f, 0f);
		scoreBtn02.transform.localPosition= new Vector3(148f, -129f, 0f);
		scoreStar[0].transform.localPosition= new Vector3(-112f, -68f, 0f);
		scoreStar[1].transform.localPosition= new Vector3(-18f, -42f, 0f);
		scoreStar[2].transform.localPosition= new Vector3(84f, -42f, 0f);
		// End points are read after the local positions above are set, so they match the
		// placeholders' laid-out spots.
		StarEndPos[0]= scoreStar[0].transform.position;
		StarEndPos[0].z -= 0.01f;
		StarEndPos[1]= scoreStar[1].transform.position;
		StarEndPos[2]= scoreStar[2].transform.position;
		
		float width, height;
		com_public.getSingleton().getScreen(out width, out height);
		// Stars scale from their initial 3.5 down to width/1024, e.g. 2.0 on a 2048-wide screen.
		starScaleXishu= new Vector3(width/1024f, width/1024f, 1f);
		
		// Backdrop scale is the screen size divided by 80 and 60, plus 3; e.g. width 1024 gives an
		// x scale of 15.8.
		width/= 80f;
		height/= 60f;
		scoreBlack.transform.localScale= new Vector3(width + 3f, height + 3f, 1f);
		childExsprite= this.gameObject.GetComponentsInChildren<exSprite>();
		BlackExsprite= scoreBlack.GetComponent<exSprite>();
		
		InitFadeColor(0.5f);
		InitBlack(0.5f);
		SetStarOne();
		SetScoreWord();
		SetScoreNum();
		Invoke("OnScorePause", 2.5f);
		Invoke("OnKeyUsed", 0.8f);
	}
	void Update () {
		updateFadeColor();
		updateBlackColor();
	}
	
	private void InitFadeColor (float time= 0.3f) {
		foreach (exSprite es in childExsprite) {
			Color c= es.color;
			c.a= 0f;
			es.color= c;
		}
		isfade= true;
		fadeCount= 0f;
		fadeSum= time;
	}
	private void updateFadeColor () {
		if (!isfade) {
			return;
		}
		fadeCount+= Time.deltaTime;
		// Clamping makes the last frame reach exactly alpha 1 and stops the fade.
		if (fadeCount >= fadeSum) {
			fadeCount= fadeSum;
			isfade= false;
		}
		float a= CubicEaseOut(fadeCount/fadeSum);
		foreach (exSprite es in childExsprite) {
			Color c= es.color;
			c.a= a;
			es.color= c;
		}
	}
	
	private void InitBlack (float time= 0.3f) {
		BlackBeginFrame= 0f;
		BlackEndFrame= time;
		BlackIsFade= true;
		Color c= BlackExsprite.color;
		c.a= srcBlack;
		BlackExsprite.color= c;
	}
	void updateBlackColor() {
		if (!BlackIsFade) {
			return;
		}
		BlackBeginFrame+= Time.deltaTime;
		if (BlackBeginFrame >= BlackEndFrame) {
			BlackBeginFrame= BlackEndFrame;
			BlackIsFade= false;
		}
		// Eased progress times deltaBlack; halfway through the time this gives 0.875 * 0.5 =
		// 0.4375 alpha.
		float a= CubicEaseOut(BlackBeginFrame/BlackEndFrame)*deltaBlack;
		Color c= BlackExsprite.color;
		c.a= srcBlack + a;
		BlackExsprite.color= c;
	}
	
	/// <summary>
	/// Clamps inputs to valid indexes: word to 0..3 for word_str, star to -1..2, score to five digits.
	/// </summary>
	public void setNumber (int word, int star, int score) {
		if (word < 0) { word= 0; }
		else if (word > 3) { word= 3; }
		if (star < -1) { star= -1; }
		else if (star >= 3) { star= 2; }
		if (score < 0) { score= 0; }
		else if (score > 99999) { score= 99999; }
		howmany_word= word;
		howmany_star= star;
		howmany_score= score;
	}
	
	/// <summary>
	/// Recursive chain through OverStarOne: each landed star starts the next until star_ptr passes
	/// howmany_star.
	/// </summary>
	private void SetStarOne () {
		if (star_ptr > howmany_star) {
			com_sound.common_PlaySound("U_070");
			return ;
		}
		GameObject star= Instantiate(com_star, StarBeginPos[star_ptr]+ this.transform.position,
									 Camera.main.transform.rotation) as GameObject;
		star.transform.localScale= new Vector3(3.5f, 3.5f, 1f);
		star.transform.parent= this.transform;
		com_moveto.InitMoveTo(star, StarEndPos[star_ptr], 0.42f);
		com_moveto.InitScaleTo(star, starScaleXishu, 0.42f);
		// Fires just after the 0.42-second move and scale finish.
		Invoke("OverStarOne", 0.43f);
	}
	private void OverStarOne () {
		// Post-increment: a is the star that just landed, and star_ptr is the next one to launch.
		int a= star_ptr++;
		Destroy(scoreStar[a]);
		Instantiate(com_star_anim, StarEndPos[a], this.transform.rotation);
		// The next star launches before U_069 plays, so the final landing plays U_070 before U_069
		// in the same call.
		SetStarOne();
		com_sound.common_PlaySound("U_069");
	}
	
	private void SetScoreWord () {
		exSprite ex= scoreWord.GetComponent<exSprite>();
		exAtlas atl= ex.atlas;
		ex.SetSprite(atl, atl.GetIndexByName(word_str[howmany_word]));
	}
	
	private void SetScoreNum () {
		int[] data= new int[5];
		data[0]= howmany_score/10000;
		data[1]= howmany_score%10000/1000;
		data[2]= howmany_score%1000/100;
		data[3]= howmany_score%100/10;
		data[4]= howmany_score%10;
		int begin= 0;
		// Hides leading zeros but stops at index 4, so the last digit always shows; a score of 0
		// displays a single 0.
		while (true) {
			if (data[begin] > 0) {
				break;
			}
			scoreNum[begin].enabled= false;
			if (++begin >= 4) {
				break;
			}
		}
		// Each digit is centred half its width past the previous one's right edge, starting at -5;
		// for 407, digit 4 goes at 9, 0 at 36 and 7 at 63.
		int length= -5;
		for (int ptr= begin; ptr < 5; ptr++) {
			int id= data[ptr];
			length+= num_wd[id]/2;
			scoreNum[ptr].transform.localPosition= new Vector3(length, 38f, 0f);
			scoreNum[ptr].SetSprite(text, text.GetIndexByName(num_str[id]));
			length+= num_wd[id]/2;
		}
	}
	
	// call backs //
	void OnScorePause () {
		com_public.setTimeZero();
	}
	void OnKeyUsed () {
		SPG_TouchUpdate.setGameState(SPG_GameState.GamePauseing);
	}
	/// <summary>
	/// Cubic ease-out from 0 to 1: p of 0.5 gives 0.875, rising fast and then slowing.
	/// </summary>
	public static float CubicEaseOut(float p) {
		float f= (p - 1f);
		return (f*f*f + 1f);
	}
}
