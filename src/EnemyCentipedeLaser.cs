/*
 * Plays the centipede's turn-in, laser sweep and turn-out sequence, chaining the steps through
 * tk2d completion callbacks. Each frame it stretches the beam to the nearest wall, and when the
 * sequence ends it sends StoppedShooting to the parent EnemyCentipede.
 */
using UnityEngine;


public class EnemyCentipedeLaser : MonoBehaviour {
	private tk2dAnimatedSprite animCentipede;
	public Transform laserBeam;
	
	private bool shootTwice;
	private bool isShooting;
	private int theDir;
	
	private RaycastHit detRay;
	/// <summary>
	/// Mask selecting only layer 10 for the beam raycast.
	/// </summary>
	private LayerMask layerWalls = (1 << 10);
	
	// Use this for initialization
	void Start () {
		animCentipede = transform.parent.GetComponent<tk2dAnimatedSprite>();
	}
	
	// Update is called once per frame
	void Update () {
		if(isShooting && Physics.Raycast(transform.position, transform.up, out detRay, 50f, layerWalls)){
			// Beam length scales with the hit distance; with no wall within 50 units the previous
			// scale stays.
			laserBeam.localScale = new Vector3(0.5f, detRay.distance/29.73f, 1);
		}
	}
	
	public void StartShooting (int dir, int shootCount) {
		theDir = dir;
		// Any other count leaves shootTwice as it was.
		if(shootCount == 2){
			shootTwice = true;
		}
		
		animCentipede.Play("TurnIn");
		// Each step replaces the completion delegate, so only the latest callback fires.
		animCentipede.animationCompleteDelegate = IsCompleteTurning;
		
		AudioController.Play("dawnCentipedeTurnIn", transform);
	}
	
	void IsCompleteTurning(tk2dAnimatedSprite sprite, int clipId){
		Shoot();
	}
	
	void Shoot () {
		isShooting = true;
		laserBeam.gameObject.SetActive(true);
		animCentipede.Play("Attack");
		
		if(theDir == 1){
			animation.Play("EnemyCentipedeShootRight");
		}
		else{
			animation.Play("EnemyCentipedeShootLeft");
		}
	}
	
	void FlipAnim () {
		animCentipede.scale = new Vector3((theDir*-1), 1, 1);
	}
	
	void StopShooting () {
		// A double shot sweeps a second time in the opposite direction before turning out.
		if(shootTwice){
			theDir = theDir*-1;
			Shoot();
			shootTwice = false;
		}
		else{
			isShooting = false;
			laserBeam.gameObject.SetActive(false);
			AudioController.Play("dawnCentipedeTurnOut", transform);
			animCentipede.Play("TurnOut");
			animCentipede.animationCompleteDelegate = IsCompleteTurningOut;
		}
	}
	
	void IsCompleteTurningOut(tk2dAnimatedSprite sprite, int clipId){
		if(transform.parent != null){
			transform.parent.SendMessage("StoppedShooting");
		}
	}
}
