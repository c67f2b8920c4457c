/*
 * Runs the title screen's buttons and its difficulty label. Start shows the label for
 * Difficulty.difficulty inside a soft clip, using the Spanish arrays when the system language is
 * Spanish. Buttons 0 to 2 load scenes 1 to 3. Button 3 starts a roll that brings in the next
 * difficulty's label and, when both labels settle, advances Difficulty.difficulty with
 * wrap-around. Input is ignored while rolling.
 */
using UnityEngine;

public class BeginningButton : MonoBehaviour {
	public BoxCollider[] buttonCollider;
	public BoxCollider[] buttonCollider_es;
	public exSoftClip clip;
	public GameObject[] difficulty;
	public GameObject[] difficulty_es;
	public AudioSource btnSound;
	
	GameObject [] words = new GameObject[2];
	/// <summary>
	/// Index of the button pressed on mouse down, or -1 when none; release acts only on this same
	/// button.
	/// </summary>
	int selectIdx=-1;
	bool isRollMode;
	int onPositionCount;
		
	void Start () {
		if (Application.systemLanguage == SystemLanguage.Spanish) {
			difficulty= difficulty_es;
			buttonCollider= buttonCollider_es;
		}
		GameObject word = (GameObject)Instantiate( difficulty[Difficulty.difficulty] );
        word.transform.parent = clip.transform;
        word.transform.localPosition = new Vector3(0,0,word.transform.localPosition.z);
		words[0]=word;
		clip.UpdateClipList();
	}
	
	void Update () {
		if (!isRollMode) {
			if (Input.GetMouseButtonDown(0)) {
				selectIdx=-1;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit Hit;
				// Tests exactly four colliders and takes the first hit; every button except 3 is
				// enlarged to 1.1 while held.
				for (int i=0;i<4;i++) {
					if (buttonCollider[i].Raycast(ray, out Hit, 1000))
					{ selectIdx=i;
						if (selectIdx!=3)
						buttonCollider[selectIdx].transform.localScale = new Vector3(1.1f,1.1f,1.1f);
						break;
					}
				}
			} else if ( Input.GetMouseButtonUp(0) && selectIdx!=-1 ) {
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit Hit;
					// The release must land on the button that was pressed; either way its scale
					// is reset and the selection cleared.
					if (buttonCollider[selectIdx].Raycast(ray, out Hit, 1000))
					{
						btnSound.Play();
						switch(selectIdx)
						{
							case 0: Application.LoadLevel(1); break;
							case 1: Application.LoadLevel(2); break;
							case 2:
								Application.LoadLevel(3); break;
							case 3:
								isRollMode=true;
								// The next label index wraps after 2, e.g. difficulty 2 gives ord
								// 0; the static value itself changes only when the roll ends.
								int ord=Difficulty.difficulty;
							ord++;
							if (ord>2)ord=0;
							GameObject word = (GameObject)Instantiate( difficulty[ord] );
							word.transform.parent = clip.transform;
							word.transform.localPosition = new Vector3(0,-200,word.transform.localPosition.z);
							words[1]=word;
							 clip.UpdateClipList();
							break;
						}
					}
					buttonCollider[selectIdx].transform.localScale = new Vector3(1f,1f,1f);
					selectIdx=-1;
			}
		} else {
			
			// Roll: the old label moves up and is removed at y 100 while the new one climbs from
			// -200 to 0 at twice the speed; both arriving ends the roll. Each counts its arrival
			// once, whichever frame it comes in.
			int roll_id=0;
			float step=300f*Time.deltaTime;
			Vector3 pos;
			if (words[roll_id]) {
				pos = words[roll_id].transform.localPosition;
				pos.y+=step;
				if (pos.y>=100){ pos.y=-100; GameObject.Destroy(words[roll_id].gameObject);
					clip.UpdateClipList(); onPositionCount++; }
				else{
					words[roll_id].transform.localPosition=pos;
				}
			}
			roll_id=1;
				 pos = words[roll_id].transform.localPosition;
			if (pos.y<0){ pos.y+=step*2; if (pos.y>=0){ pos.y=0; onPositionCount++; } }
				words[roll_id].transform.localPosition=pos;
			
			if(onPositionCount==2)
			{
				onPositionCount=0;
				isRollMode=false;
				words[0]=words[1];
				Difficulty.difficulty++;
				if (Difficulty.difficulty>2)Difficulty.difficulty=0;
		}
		}
	}
}
