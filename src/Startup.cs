/*
 * Loads the scene at build index 1 as soon as this object starts.
 */
using UnityEngine;

public class Startup : MonoBehaviour {

	void Start() {
		int worldNum = GameInfo.Instance.WorldSelected;
		
		Application.LoadLevel(1);
		
	} //Start
	
} //Startup
