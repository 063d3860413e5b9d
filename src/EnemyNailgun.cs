/*
 * Spawns one nail just below the gun at a random z angle, waits nailCD, then destroys that nail
 * and spawns the next. The loop goes on only while the last nail still exists. Death stops the
 * loop and removes the current nail. It keeps the first child sprite for the death animation and
 * kill effect, destroys the next two, and removes the parent after 0.8 s.
 */
using UnityEngine;
using System.Collections;

public class EnemyNailgun : MonoBehaviour 
{
	private tk2dAnimatedSprite[] animNailgun;
	public Transform nailPrefab;
	private Transform nailTransform;
	public float paralyzeTime = 2.0f;
	public float nailInAirDestroyAfter;
	
	public float nailCD = 1.8f;
	public float nailDestroyTime = 0.2f;
	
	void Start () 
	{
		animNailgun = gameObject.GetComponentsInChildren<tk2dAnimatedSprite>();
		StartCoroutine("Shooting");
	}
	
	IEnumerator Shooting()
	{
		// The integer Range excludes 91, so zRot runs from 0 to 90 degrees.
		int zRot = Random.Range(0, 91);
		
		nailTransform = Instantiate(nailPrefab, new Vector3(transform.position.x - 0.1f, transform.position.y - 0.4f, transform.position.z + 0.05f), 
			Quaternion.Euler(new Vector3(0.0f, 0.0f, zRot))) as Transform;
		nailTransform.parent = transform;
		
		yield return new WaitForSeconds(nailCD);

		// A nail that was already destroyed by a hit leaves this null, so no new Shooting starts.
		if(nailTransform!=null)
		{
			Destroy(nailTransform.gameObject);
			StartCoroutine("Shooting");
		}
	}
	
	void Death()
	{
		Aaru.Instance.EnemyDeathWhiteFade();
		StopCoroutine("Shooting");
		if(nailTransform!=null)
			Destroy(nailTransform.gameObject);
		AudioController.Play("playerTeleportIntoEnemy");
		audio.Stop();
		transform.parent.SendMessage("StopMovement", 0.0f);
		// Depends on the order from GetComponentsInChildren: index 0 is kept, while 1 and 2 are
		// destroyed.
		animNailgun[0].Stop();
		Destroy(animNailgun[1].gameObject);
		Destroy(animNailgun[2].gameObject);
		animNailgun[0].Play("Death");
		animNailgun[0].gameObject.SendMessage("DoKillEffect");
		Destroy(transform.parent.gameObject, 0.8f);
	}
	
	void OnDisable()
	{
		StopAllCoroutines();	
	}
}
