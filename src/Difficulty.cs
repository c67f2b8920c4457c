/*
 * Static difficulty index, kept between 0 and 2 by BeginningButton's roll.
 */
using UnityEngine;

public class Difficulty : MonoBehaviour {
	public static int difficulty;
}
