using UnityEngine;

/// <summary>
/// Empty component; it has no behaviour.
/// </summary>
public class DayBossEventSunrayRotation : MonoBehaviour {

	//
	// Init
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
