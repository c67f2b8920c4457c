/*
 * Shows a value as two digit sprites, tens in score[0] and units in score[1]; for example, 7 shows
 * 0 and 7, and values above 99 would ask for a tens frame beyond 9.
 */
using UnityEngine;

public class RecordBoard : MonoBehaviour 
{
	public exSpriteAnimation[] score;

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}

	public void SetScore(int num)
	{
		score[0].SetFrame(score[0].GetCurrentAnimation().name, num / 10);
		score[1].SetFrame(score[1].GetCurrentAnimation().name, num % 10);
	}
}
