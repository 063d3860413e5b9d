using UnityEngine;

/// <summary>
/// Empty component; it has no behaviour.
/// </summary>
public class DayBossEventGeysirs : MonoBehaviour {

	//
	// Init
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
