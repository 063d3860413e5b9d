/*
 * Zones2 holds each zone's right and left jump paths, a speed for every node, and the zone width.
 * Attack(zone) schedules DoAttack, which takes the current zone's path toward the target and sets
 * isAttacking. FixedUpdate then moves the plant node by node, and after the last node it starts
 * WaitAttack, which runs DoAttack again until the target zone is reached. In the target zone,
 * AttackInZone hops toward the player along another zone's path.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Zones2
{
	public float zoneSize;
	public Transform[] rightPath;
	public float[] rightSpeed;
	public Transform[] leftPath;
	public float[] leftSpeed;
}

public class EnemyPlantJumperTemp : MonoBehaviour {
	public Zones2[] zones;
	
	public int inZonePathCount = 3;
	public int startZone = 3;
	
	public float waitTime = 0.5f;
	public float randomWaitTimeValue = 0.5f;
	
	int currentZone;
	int attackZone;
	
	int currentNode;
	
	bool isAttacking = false;
	bool attackInZone = false;
	bool canAttack = true;

	Transform[] attackPath;
	
	float[] movementSpeed;
	
	void Start()
	{
		currentZone = startZone;
	}
	
	void FixedUpdate()
	{
		if(isAttacking)
		{
			// movementSpeed needs at least as many entries as attackPath, since node i is reached
			// at speed i.
			transform.position = Vector3.MoveTowards(transform.position, attackPath[currentNode].position, movementSpeed[currentNode] * Time.deltaTime);

			if (transform.position == attackPath[currentNode].position)
			{
				currentNode++;
				
				if(currentNode >= attackPath.Length)
				{
					isAttacking = false;
					
					if(attackInZone)
					{
						// After an in-zone hop, the first path node is put back under the plant
						// and moved onto it, so it follows the plant until the next in-zone hop
						// detaches it.
						attackPath[0].parent = transform;
						attackPath[0].position = transform.position;
						attackInZone = false;
					}
	
					StartCoroutine("WaitAttack");
				}
			}
		}
	}
	
	void Attack(int whatZone)
	{
		attackZone = whatZone;
		if(canAttack)
		{
			Invoke("DoAttack", Random.value * 0.5f);
		}
	}
	
	void DoAttack()
	{
		currentNode = 0;
		
		int zoneDelta = attackZone - currentZone;
		
		if(zoneDelta == 0)
		{
			// At the target zone an in-zone hop is always tried; if none fits, canAttack stays
			// true and the plant waits for the next Attack.
			AttackInZone();
			return;
		}
		else
		{
			if(zoneDelta < 0)
			{
				attackPath = zones[currentZone].rightPath;
				movementSpeed = zones[currentZone].rightSpeed;
				currentZone--;
			}
			else
			{
				attackPath = zones[currentZone].leftPath;
				movementSpeed = zones[currentZone].leftSpeed;
				currentZone++;	
			}
			
			isAttacking = true;
			canAttack = false;
		}
	}
	
	IEnumerator WaitAttack()
	{
		float rndWait = Random.value * randomWaitTimeValue;
		yield return new WaitForSeconds(waitTime + rndWait);
		canAttack = true;
		DoAttack();
	}
	
	void AttackInZone()
	{
		// The current zone's first right-path node serves as the reference point for both offsets.
		float playerOffset = zones[currentZone].rightPath[0].position.x - Aaru.Instance.transform.position.x;
        float plantOffset = zones[currentZone].rightPath[0].position.x - transform.position.x;
		
		float minDis = 100.0f;
 		int whatZone = -1;
		int neighbourhood = -1;
		
		if(Mathf.Abs(playerOffset) < zones[currentZone].zoneSize)
		{
			// Offsets grow leftward, so neighbourhood is 1 when the player is at or left of the
			// plant, and the left paths are used.
			if(plantOffset - playerOffset <= 0.0f)
			{
				neighbourhood = 1;
			}
			
			for(int i = 0; i < inZonePathCount; i++)
			{
				
				float landingOffset = plantOffset + zones[i].zoneSize*neighbourhood;
				float distToPlayer = Mathf.Abs(playerOffset - landingOffset);
				
				// whatZone ends on the fitting i that lands nearest the player.
				if(Mathf.Abs(landingOffset) < zones[currentZone].zoneSize && distToPlayer < minDis)
				{
					whatZone = i;		
					minDis = distToPlayer;
				}
			}
			
			if(whatZone != -1)
			{
				if(neighbourhood == 1)
				{
					attackPath = zones[whatZone].leftPath;
					movementSpeed = zones[whatZone].leftSpeed;
				}
				else
				{
					attackPath = zones[whatZone].rightPath;
					movementSpeed = zones[whatZone].rightSpeed;
				}
				
				// Node 0 is detached so it stays in place in the world during the hop; FixedUpdate
				// parents it back at the end.
				attackPath[0].parent = null;
				attackInZone = true;
				isAttacking = true;
				canAttack = false;
			}
		}
	}
	
	void OnDisable()
	{
		StopAllCoroutines();	
	}
}
