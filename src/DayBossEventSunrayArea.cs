using UnityEngine;

/// <summary>
/// Empty component; it has no behaviour.
/// </summary>
public class DayBossEventSunrayArea : MonoBehaviour {

	//
	// Init
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
