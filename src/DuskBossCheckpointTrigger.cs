/*
 * Counts small-tangle destructions on each side, starting from three per side. The first time a
 * side reaches zero, it reports index 0 (left) or 2 (right) to the checkpoint and teleports the
 * player to that side's spot. Before a left teleport, it turns on the crumble path.
 */
using UnityEngine;
using System.Collections;

public class DuskBossCheckpointTrigger : MonoBehaviour {

	[SerializeField]
	private DuskBossCheckPoint checkPointScript;


	[SerializeField]
	private Transform rightTeleportSpot;

	[SerializeField]
	private Transform leftTeleportSpot;

	[SerializeField]
	private GameObject leftTeleportCrumblePath;

	private bool hasReportedLeft;
	private bool hasReportedRight;

	private int smallLeftLeft = 3;
	private int smallRightLeft = 3;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	private void SmallLeftDestroyed(){

		--smallLeftLeft;
		// Using <= 0 plus the reported flag means extra calls after zero do nothing.
		if (smallLeftLeft <= 0 && !hasReportedLeft) {
			checkPointScript.DestroyTangle(0);
			StartCoroutine("DoTeleport",leftTeleportSpot);
			hasReportedLeft = true;
		}

	}

	private void SmallRightDestroyed(){
	
		--smallRightLeft;
		if (smallRightLeft <= 0 && !hasReportedRight) {
			checkPointScript.DestroyTangle(2);
			StartCoroutine("DoTeleport",rightTeleportSpot);
			hasReportedRight = true;
		}
	
	
	}

	private IEnumerator DoTeleport(Transform teleSpot){
		
		
		// Compared by reference, so only the left spot turns on the crumble path.
		if(teleSpot == leftTeleportSpot){
			leftTeleportCrumblePath.SetActive(true);
		}
		
		yield return new WaitForSeconds(0.1f);
		// The player is stopped, repositioned, held for two frames and then released.
		Aaru.Instance.StopAaru (true);
		
		Aaru.Instance.SetPostionAndRotation (teleSpot);

		yield return null;
		yield return null;

		Aaru.Instance.StopAaru (false);
		
	}


}
