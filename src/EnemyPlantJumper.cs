/*
 * Zones describes each landing zone: a centre, a width, and the names of Animation clips for
 * jumping right or left. EnemyPlantJumper receives Attack(zone) and jumps one zone per step toward
 * that zone by playing the current zone's clip, while the tk2d sprite shows Jump, Land and Idle.
 * When the Land clip finishes, WaitAttack waits and runs DoAttack again, so the plant keeps
 * stepping until it reaches the target. In the target zone, attackInZone allows a short hop toward
 * the player. While a jump runs, canAttack is false and Attack only records the target.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Zones
{
	public float zone_attackLength;
	public Transform centerPoint;
	public string rightAttack;
	public string leftAttack;
}

public class EnemyPlantJumper : MonoBehaviour 
{
	public Zones[] zones;
	tk2dAnimatedSprite animPlant;
	
	public int startZone = 3;
	public float waitTime = 0.5f;
	public float randomWaitTimeValue = 0.5f;

	public bool attackInZone;
	public int inZonePathCount;
	
	int attackZone = 3;
	int currentZone;
	int currentNode;
	
	bool canAttack = true;
	
	public GameObject deathZone;
	
	void Start()
	{
		animPlant = gameObject.GetComponent<tk2dAnimatedSprite>();
		currentZone = startZone;
	}
	
	void AnimState(int state)
	{
		switch (state)
		{
			case 0:
			{
				animPlant.Play("Idle");
				break;	
			}
			case 1:
			{
				AudioController.Play("enemyPlantJumperJump", transform);
				animPlant.Play("Jump");
				break;	
			} 
			case 2:
			{
				AudioController.Stop("enemyPlantJumperJump", 0.4f);
				AudioController.Play("enemyPlantJumperLand", transform);
				animPlant.Play("Land");
				// When the landing clip finishes, the plant goes idle and the wait before the next
				// step begins.
				animPlant.animationCompleteDelegate = IsCompleteLanding;
				break;	
			}
		}
	}
	
	void IsCompleteLanding(tk2dAnimatedSprite sprite, int clipId)
	{
		AnimState(0);
		StartCoroutine("WaitAttack");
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
	
		// A negative delta plays the zone's rightAttack and lowers currentZone. For example, at
		// zone 3 with target 1 it plays zones[3].rightAttack, moves to zone 2, and repeats after
		// landing.
		int zoneDelta = attackZone - currentZone;
	
		if(zoneDelta == 0)
		{
			if(attackInZone)
				AttackInZone();
			
			return;
		}
		else
		{
			if(zoneDelta < 0)
			{
				// The parent is moved to the plant's world position before the clip plays, so the
				// clip starts from where the plant now stands.
				transform.parent.position = transform.position;
				animation.Play(zones[currentZone].rightAttack, PlayMode.StopAll);	
				currentZone--;
			}
			else
			{
				transform.parent.position = transform.position;
				animation.Play(zones[currentZone].leftAttack, PlayMode.StopAll);
				currentZone++;	
			}
			
			AnimState(1);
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
	
		// playerOffset is the player and plantOffset the plant, each as an offset from the zone center.
		float playerOffset = zones[currentZone].centerPoint.position.x - Aaru.Instance.transform.position.x;
        float plantOffset = zones[currentZone].centerPoint.position.x - transform.position.x;
		
		float minDis = 100.0f;
 		int whatZone = -1;
		int neighbourhood = -1;
		
		if(Mathf.Abs(playerOffset) < zones[currentZone].zone_attackLength)
		{
			// Offsets grow leftward, so neighbourhood is 1 when the player is at or left of the
			// plant, and the left clips are chosen.
			if(plantOffset - playerOffset <= 0.0f)
			{
				neighbourhood = 1;
			}
			
			for(int i = 0; i < inZonePathCount; i++)
			{
				
				// The first inZonePathCount zone widths are tried as hop lengths toward the
				// player. The landing that stays inside the current zone and is closest to the
				// player wins. For example, with plant offset 0, player offset 3, widths 1, 2 and
				// 4, and a zone width of 5, the landings 1, 2 and 4 are 2, 1 and 1 away; the
				// strict comparison keeps i = 1.
				float landingOffset = plantOffset + zones[i].zone_attackLength*neighbourhood;
				float distToPlayer = Mathf.Abs(playerOffset - landingOffset);
				
				if(Mathf.Abs(landingOffset) < zones[currentZone].zone_attackLength && distToPlayer < minDis)
				{
					minDis = distToPlayer;
					whatZone = i;		
				}
			}
			
			if(whatZone != -1)
			{
				if(neighbourhood == 1)
				{
					transform.parent.position = transform.position;
					animation.Play(zones[whatZone].leftAttack, PlayMode.StopAll);
				}
				else
				{
					transform.parent.position = transform.position;
					animation.Play(zones[whatZone].rightAttack, PlayMode.StopAll);
				}
				
				AnimState(1);
				canAttack = false;
			}
		}
	}
	
	void Death()
	{
		Aaru.Instance.EnemyDeathWhiteFade();
		animation.Stop();
		deathZone.collider.enabled = false;
		// Destroy is deferred, so the rest of this method still runs; the object two parents up is
		// removed 0.7 s later.
		Destroy(this);
		
		AudioController.Play("playerTeleportIntoEnemy");
		AudioController.Stop("enemyPlantJumperJump", 0.2f);
		animPlant.Stop();
		gameObject.SendMessage("DoKillEffect");
		Destroy(transform.parent.parent.gameObject, 0.7f);
	}
	
	void OnDisable()
	{
		StopAllCoroutines();	
	}
}
