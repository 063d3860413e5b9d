/*
 * Slows the player and catches bullets inside a trigger: entry zeroes the player's x velocity and
 * each stay step scales it by stickyFactor, while bullets are halted, freed from gravity and
 * parented to bulletParent until they leave.
 */
using UnityEngine;

public class StickyZone : MonoBehaviour{

	public bool stickPlayer = true;
	public bool stickBullet = true;
	
	public float stickyFactor = 0.7f;
	
	public Transform bulletParent;
	
	void OnTriggerEnter( Collider hit ){
		
		if( hit.gameObject.tag == "Player" && stickPlayer){
			Aaru.Instance.xVelocity = 0.0f;
		}
		
		if( hit.gameObject.tag == "Bullet" && stickBullet){
			
			hit.rigidbody.velocity = new Vector3( 0, 0, 0);
			hit.rigidbody.angularVelocity = new Vector3( 0, 0, 0);
			hit.rigidbody.useGravity = false;
			
			if( bulletParent != null ){
				hit.transform.parent = bulletParent;
			}
		}
	}

	void OnTriggerStay( Collider hit ){
	
		if( hit.gameObject.tag == "Player" && stickPlayer){
			// With 0.7, three steps in the zone leave 0.343 of the speed.
			Aaru.Instance.xVelocity *= stickyFactor;
		}
		
	}
	
	void OnTriggerExit( Collider hit ){

		if( hit.gameObject.tag == "Bullet" && stickBullet){
			hit.rigidbody.useGravity = false;
			if( bulletParent ){
				hit.transform.parent = null;
			}
		}
	}
}
