// Replacement for the ex2D sprite plug-in: a sprite animation holds clips of frames, one of them
// current, shown at a frame or playing through its frames.
using System;
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour {
	public class Clip {
		public string name;
		public int frames;

		public Clip (string name, int frames) {
			this.name= name;
			this.frames= frames;
		}
	}

	const float frameTime= 0.1f;
	public Clip[] clips;
	public int frame;
	public bool playing;
	int current;
	float timeTick;

	/// <summary>
	/// The first clip until another is set.
	/// </summary>
	public Clip GetCurrentAnimation () {
		return clips[current];
	}

	public void SetFrame (string name, int frame) {
		current= Array.FindIndex(clips, c => c.name == name);
		this.frame= frame;
	}

	public void Play (string name) {
		SetFrame(name, 0);
		playing= true;
		timeTick= 0f;
	}

	public void Stop () {
		playing= false;
	}

	void Update () {
		if (!playing) {
			return;
		}
		timeTick+= Time.deltaTime;
		if (timeTick >= frameTime) {
			timeTick-= frameTime;
			frame= (frame + 1) % clips[current].frames;
		}
	}
}
