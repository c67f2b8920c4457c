// Replacement for the ex2D sprite plug-in: a sprite shows one element of its atlas, in a colour.
using UnityEngine;

public class exSprite : MonoBehaviour {
	public exAtlas atlas;
	public int index;
	public Color color= Color.white;

	public void SetSprite (exAtlas atlas, int index, bool resize= true) {
		this.atlas= atlas;
		this.index= index;
	}

	public exAtlas.Element GetCurrentElement () {
		return atlas.elements[index];
	}
}
