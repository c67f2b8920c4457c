// Replacement for the ex2D sprite plug-in: a soft clip keeps the list of the sprites under it, which
// it clips to its area.
using UnityEngine;

public class exSoftClip : MonoBehaviour {
	public exSprite[] clipped= new exSprite[0];

	public void UpdateClipList () {
		clipped= gameObject.GetComponentsInChildren<exSprite>();
	}
}
