/*
 * Unity component declaring only a private list of string and integer pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class AaruScoreHud : MonoBehaviour {
	
	
	private List<KeyValuePair<string, int>>	highScores;
}
