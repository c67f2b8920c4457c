/*
 * Plays one-shot clips for success, failure, letters and numbers, and drives the background music
 * on this object's AudioSource. When com_public reports a pause, the music fades out over 0.2
 * real-time seconds and then pauses. Otherwise it resumes and fades back in, unless StopMusic has
 * been called.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour {

	public AudioSource success;
	public AudioSource fail;

	public AudioSource[] alphabetSound;
	public AudioSource[] numberSound;

	AudioSource bgMusic;

	bool isStop = false;
	bool isPausing = false;
	float timeTick = 0f;
	// Use this for initialization
	void Start () 
	{
		isStop = false;
		bgMusic = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(com_public.IsPause())
		{
			if(bgMusic.isPlaying && isPausing == false)
			{
				isPausing = true;
				timeTick = Time.realtimeSinceStartup;
			}
		}
		else if(isStop == false)
		{
			isPausing = false;
			if(bgMusic.isPlaying == false)
				bgMusic.Play();
			//Increase back ground music volume gradually
			if(bgMusic.volume<1.0f)
			{
				// At 5 per second, volume climbs from 0 to full in 0.2 s.
				bgMusic.volume += Time.deltaTime*5.0f;
				bgMusic.volume = Mathf.Clamp(bgMusic.volume, 0.0f, 1.0f);
			}
		}

		if(isPausing == true)
		{
			if(Time.realtimeSinceStartup - timeTick < 0.2f)
			{
				// The fade always starts from full volume: 0.1 s after the pause, volume is 1 -
				// 0.5 = 0.5.
				bgMusic.volume = 1.0f - 5.0f*(Time.realtimeSinceStartup - timeTick);
			}
			else
			{
				timeTick = 0.0f;
				bgMusic.Pause();
			}
		}
	}
	
	public void PlayAlpha(int letter)
	{
		// letter must be a valid index into alphabetSound.
		alphabetSound[letter].Play();
	}
	public void PlayNumber(int num)
	{
		numberSound[num].Play();
	}
	public void PlaySuccess()
	{
		success.Play();
	}
	public void PlayFail()
	{
		fail.Play();
	}
	public void StopMusic()
	{
		isStop = true;
		bgMusic.Stop();
	}
}
