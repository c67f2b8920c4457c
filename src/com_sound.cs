/*
 * Plays a sound clip loaded from Resources under sound/ on a temporary GameObject, through a
 * lazily created singleton. Returns the clip length in seconds, or 0 when no clip loads.
 */
using UnityEngine;

public class com_sound {
	private static com_sound single= null;
	public static com_sound getSingleton () {
		if (single == null) {
			single= new com_sound();
		}
		return single;
	}
	
	private float PlaySound (string file, bool keepOnLoad) {
		AudioClip ac= getSoundClip(file);
		if (ac != null) {
			GameObject audiobj= new GameObject("common_sound");
			audiobj.transform.position= new Vector3(0f, 0f, 0f);
			AudioSource audioSrc= audiobj.AddComponent<AudioSource>();
			audioSrc.PlayOneShot(ac);
			if (keepOnLoad) {
				// With keepOnLoad set, the sound survives a scene load; it is still destroyed
				// once the clip ends.
				Object.DontDestroyOnLoad(audiobj);
			}
			// The host object is removed one second after the clip's length, giving playback a
			// margin.
			Object.Destroy(audiobj, ac.length + 1f);
			return ac.length;
		}
		return 0f;
	}
	private AudioClip getSoundClip (string str) {
		return Resources.Load("sound/"+ str, typeof(AudioClip)) as AudioClip;
	}
	public static float common_PlaySound (string sound_file_name, bool keepOnLoad= false) {
		return getSingleton().PlaySound(sound_file_name, keepOnLoad);
	}
}
