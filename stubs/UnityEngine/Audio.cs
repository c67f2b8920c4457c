// Stand-in for the game engine: sound plays nothing here. A source is playing from a play until
// its clip's length has passed in real time, and each clip that starts is printed.
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }

		public AudioClip (string name, float length) {
			this.name= name;
			this.length= length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume= 1f;
		public bool loop;
		float end= -1f;

		public bool isPlaying {
			get { return Time.realtimeSinceStartup < end; }
		}

		public void Play () {
			if (clip != null) {
				Begin(clip, loop);
			}
		}

		public void PlayOneShot (AudioClip c) {
			Begin(c, false);
		}

		void Begin (AudioClip c, bool looping) {
			Console.WriteLine("[sound " + c.name + "]");
			end= looping ? float.PositiveInfinity : Time.realtimeSinceStartup + c.length;
		}

		public void Stop () {
			end= -1f;
		}

		public void Pause () {
			end= -1f;
		}
	}
}
