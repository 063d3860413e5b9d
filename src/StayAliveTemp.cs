using UnityEngine;

/////// this object stays alive between level loads

public class StayAliveTemp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Keeps this object when a new scene loads.
		DontDestroyOnLoad( gameObject );
		
	}

	void OnLevelWasLoaded( int level ){
		// Logs the index of each newly loaded scene.
		print( "levelnum : " + level ); 
	}

}
