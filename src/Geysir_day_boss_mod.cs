/*
 * At each waypoint, it moves on using the speed and wait listed for the current waypointNum, and
 * plays a geyser sound when waypointNum is 1. waypointNum wraps from 3 back to 0 until the fourth
 * arrival. At the fourth arrival the geyser is destroyed; the last one fades out its sound first.
 */
using UnityEngine;

public class Geysir_day_boss_mod : Geysir{

	public bool lastGeysir;
	private int wayPointNumCount = 0;
	public override void AtTheWaypoint(){

		waypointMovementScript.NextWaypoint ();
		waypointMovementScript.ChangeSpeed (moveSpeed [waypointNum]);
		waypointMovementScript.StartMovement (waitTime[waypointNum]);

		if (waypointNum == 1) {
			if(mediumSound)
			{
				AudioController.Play("dayGeysirBoss", this.transform);
			}

			else if(slowSound)
			{
				AudioController.Play("dayGeysirBossPitchDown", this.transform);
			}
		}

		wayPointNumCount++;

		waypointNum++;
		// From waypointNum 0, the first three arrivals go 1, 2, then 3 wrapped to 0. At the fourth
		// arrival the count is 4 and the geyser is destroyed.
		if (wayPointNumCount != 4) {
			if (waypointNum == 3) {
				waypointNum = 0;
			}
		}
		else if (lastGeysir == true) {
			AudioController.Stop("dayGeysirBoss",0.1f);
			Destroy (gameObject, 0.2f);
		} else
			Destroy (gameObject);

	}
}
