/*
 * Tracks up to four enemies overlapping the bullet and whether it sits in a "TooTight" zone.
 * CanKill sends Death to each tracked enemy and ToClose to the player when the bullet is too
 * tight. DestroyBullet detaches the animated sprite to play its destroy animation and hands
 * removal of the bullet to AaruShoot.
 */
using UnityEngine;

public class BulletMod : MonoBehaviour 
{
	private GameObject[] theEnemy = new GameObject[4];
	
	private AaruShoot bulletScript;
	public tk2dAnimatedSprite animSprite;
	
	private bool killEnemy;
	private bool killBullet;
	
	void Start()
	{
		bulletScript = Aaru.Instance.GetComponent<AaruShoot>();
	}

	
	void OnTriggerEnter(Collider hit) 
	{
		if (hit.gameObject.tag == "Enemy")
		{		
			killEnemy = true;
			
			// A fifth simultaneous enemy finds no free slot and is not tracked.
			for (int i = 0; i < 4; i++)
			{
				if (theEnemy[i] == null)
				{			
					theEnemy[i] = hit.gameObject;
					break;
				}
			}
		}
		
		if (hit.gameObject.tag == "TooTight")
		{		
			killBullet = true;
		}
	}
	
	void OnTriggerExit(Collider hit) 
	{
		if (hit.gameObject.tag == "Enemy")
		{	
			bool killEnemyTemp = false;
			
			// Clears the leaving enemy's slot; killEnemy stays true only while some other slot is
			// still filled.
			for (int i = 0; i < 4; i++)
			{
				if (theEnemy[i] == hit.gameObject)
				{			
					theEnemy[i] = null;
					continue;
				}
				else if (theEnemy[i] != null)
				{
					killEnemyTemp = true;
				}
			}
			
			killEnemy = killEnemyTemp;

		}
		
		if (hit.gameObject.tag == "TooTight")
		{		
			killBullet = false;
		}
	}
	
	private void CanKill()
	{
		if (killEnemy)
		{
			int countEnemy = 0;
			for (int i = 0; i < 4; i++)
			{
				if (theEnemy[i] != null)
				{
					countEnemy += 1;
					theEnemy[i].SendMessage("Death");
				}
			}
			
			// With a single enemy, the bullet snaps to its x and y, but only when that enemy is in
			// slot 0; one left alone in slot 1 gets Death without the snap.
			if (countEnemy == 1)
			{
				if (theEnemy[0] != null)
				{
					transform.position = new Vector3(theEnemy[0].transform.position.x,theEnemy[0].transform.position.y,transform.position.z);
				}
			}
		}
		
		if (killBullet)
		{
			Aaru.Instance.SendMessage("ToClose");		
		}
	}
	
	private void DestroyBullet()
	{
		animSprite.transform.position = transform.position;
		// Unparenting lets the sprite outlive the bullet; it is destroyed on its own 0.5 seconds
		// later.
		animSprite.transform.parent = null;
		animSprite.transform.localScale = new Vector3(1,1,1);
	
		animSprite.Play("BulletDestroy");
		Destroy(animSprite.gameObject,0.5F);
		
		bulletScript.DestroyBullet();
	}
	
	public void BulletImpact()
	{
		// Only impacts faster than 15 units per second play the destroy animation.
		if (rigidbody.velocity.magnitude > 15)
		{
			animSprite.transform.position = transform.position;
			animSprite.transform.parent = null;
		
			animSprite.Play("BulletDestroy");
		}
	}
}
