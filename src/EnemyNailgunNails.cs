/*
 * Moves one nail with two velocity kicks along its up axis. After the second kick it is moved to
 * the scene root, and its collider is enabled 0.15 s later. A wall or OutOfBounds stops it and
 * plays an explosion before it is destroyed. A player is paralyzed and a bullet is destroyed, and
 * either one removes the nail at once. The paralyze time comes from the EnemyNailgun two parents
 * up, unless useNoneEnemyNailgun selects the serialized values.
 */
using UnityEngine;
using System.Collections;

public class EnemyNailgunNails : MonoBehaviour 
{
	private EnemyNailgun nailgunScript;
	
	private tk2dAnimatedSprite nailAnim;
	
	private bool hasHitWall;
	
	private const float NAILGUN_SHOOT_THROUGH_AIR_TOTALTIME = 7.373f;
	
	[SerializeField] 
	private bool useNoneEnemyNailgun = false;
	
	// if custom nailgun is used, use this value instead of script from 'EnemyNailgun'
	[SerializeField]
	private float customParalyzeTime = 2.0f;
	
	// same like above
	[SerializeField]
	private float offsetZAfterSec = -0.49f;
	
	void Awake()
	{
		hasHitWall = false;
	}
	
	void Start()
	{
		float tempStartTime = Random.Range(0.0f, 4.373f);
		
		AudioController.Play("enemyNailgunShootThroughAir", transform);
		nailAnim = GetComponent<tk2dAnimatedSprite>();
        // This is null when no EnemyNailgun is there; inAirTime then stays 0 and no in-air timer
        // starts.
        nailgunScript = transform.parent.parent.GetComponent<EnemyNailgun>();
		StartCoroutine (NailMovement());
		float inAirTime = 0.0f;
		if(nailgunScript != null)
			inAirTime = nailgunScript.nailInAirDestroyAfter;
			
		if(inAirTime != 0.0f)
			StartCoroutine(inAirDestroyCheck(inAirTime));
		
		if(useNoneEnemyNailgun)
			StartCoroutine("SetToPosInSec");
	}
	
	void OnTriggerEnter(Collider hit) 
	{
		if (hit.gameObject.tag == "Wall" || hit.gameObject.name == "OutOfBounds")
		{	
			nailAnim.Play("SpikeExp");
			hasHitWall = true;
			transform.rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
			// Disabling the collider stops further hits during the 0.8 s explosion before
			// destruction.
			gameObject.collider.enabled = false;
			
			AudioController.Stop("enemyNailgunShootThroughAir", 0.2f);
			AudioController.Play("enemyNailgunShotsExplode", transform);
			
			Destroy(gameObject, 0.8f);
		}
		
		if (hit.gameObject.tag == "Player") 
		{
			if(useNoneEnemyNailgun)
				hit.gameObject.SendMessage("ParalyzePlayer", customParalyzeTime);
			else
				hit.gameObject.SendMessage("ParalyzePlayer", nailgunScript.paralyzeTime);
			
			Destroy(gameObject);
		}
		
		if (hit.gameObject.tag == "Bullet") 
		{
			hit.gameObject.SendMessage("DestroyBullet");
			Destroy(gameObject);
		}
	}
	
	IEnumerator NailMovement()
	{
		rigidbody.AddForce(transform.up*5, ForceMode.VelocityChange);
		yield return new WaitForSeconds(1.0f);
		rigidbody.AddForce(transform.up*5, ForceMode.VelocityChange);
		// Moving the nail under the root takes it out from under the gun, so the gun no longer
		// moves or owns it.
		transform.parent = transform.root;
		yield return new WaitForSeconds(0.15f);
		transform.collider.enabled = true;
	}
	
	IEnumerator inAirDestroyCheck(float tempDestroyTimer)
	{
		yield return new WaitForSeconds(tempDestroyTimer);
		// A nail that has already hit a wall is left to finish its explosion and its own delayed
		// destroy.
		if(!hasHitWall)
			Destroy(gameObject);
	}
	
	IEnumerator SetToPosInSec()
	{
		// Used only in custom mode: after 1.35 s it shifts the nail by offsetZAfterSec on z and
		// moves the capsule centre 0.25 along z.
		yield return new WaitForSeconds(1.35f);
		transform.position += new Vector3(0.0f, 0.0f, offsetZAfterSec);
		gameObject.GetComponent<CapsuleCollider>().center += new Vector3(0.0f, 0.0f, 0.25f);
	}
	
	void OnDisable()
	{
		StopAllCoroutines();	
	}
}
