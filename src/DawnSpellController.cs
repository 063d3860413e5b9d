/*
 * Runs the boss's two spell cycles, rain and a big explosion cast by the boss movement script, and
 * tracks the three destroyable parts that switch the fight into phase two. After the player first
 * gives movement input, one of two scheduler coroutines is chosen at random and loops while
 * insideBossZone is true. Each spell also starts a timed screen shake that sets the static
 * isBossShaking flag. Tangles call OutOfBossZone and InsideOfBossZone to stop and restart the
 * cycle, and the Start*Event overrides feed phaseTwoCheck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DawnSpellController : BossSpellController 
{
	#region VARIABLES
	/// <summary>
	/// Static so other scripts can read it without a reference; true from the start of each shake
	/// coroutine until its full wait ends.
	/// </summary>
	public static bool isBossShaking = false;
	[SerializeField]
	private GameObject rainSystemG;
	[SerializeField]
	private GameObject Explosion;
	private RainSystem rainSystemScript;
	private DawnBossMovement dawnBossMovementScript;
	[SerializeField]
	public GameObject bossGraphicsG;
	/// <summary>
	/// Read by both schedulers and the shake coroutines; cleared by OutOfBossZone and set again by
	/// InsideOfBossZone.
	/// </summary>
	private bool insideBossZone = true;
	[SerializeField]
	private float minRainWait = 7;
	[SerializeField]
	private float maxRainWait = 12;
	[SerializeField]
	private float minBigAoeWait = 5;
	[SerializeField]
	private float maxBigAoeWait = 8;
	[SerializeField]
	private float minRainDuration = 10;
	[SerializeField]
	private float maxRainDuration = 14;
	[SerializeField]
	private float firstSpellTimeOffset = 3;
	[SerializeField]
	private float minBigAoeDuration = 4.0f;
	[SerializeField]
	private float maxBigAoeDuration = 5;
	[SerializeField]
	private float minKnockBackSpawnCD = 10;
	[SerializeField]
	private float maxKnockBackSpawnCD = 12;
	[SerializeField]
	private float knockBackSpawnOffsetMax = 1;
	private float permanentYoffset = 0.35f;
	[SerializeField]
	private float disableInputDuration = 0.35f;
	public bool leftDestroyed;
	public bool middleDestroyed;
	public bool rightDestroyed;
	public bool phaseTwoActive;
	[SerializeField]
	private GameObject knockBackObject;
	[SerializeField]
	private List<GameObject> phaseTwoList = new List<GameObject>();
	[SerializeField]
	private List<GameObject> phaseOneList = new List<GameObject>();
	[SerializeField]
	private List<RotateToPos> tangleProtStartRotList = new List<RotateToPos>();
	private bool hasPressedKey = false;
	#endregion
	#region PROPERTIES
	/// <summary>
	/// Set in Awake, so it can be used by other scripts from their Start onward; with several
	/// instances the last to wake wins.
	/// </summary>
	public static DawnSpellController Instance{get; private set;}
	
	#endregion
	#region METHODS
	void Awake ()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start () 
	{
		rainSystemScript = rainSystemG.GetComponent<RainSystem>();
		dawnBossMovementScript = bossGraphicsG.GetComponent<DawnBossMovement>();

		StartCoroutine("WaitForInput");
	}
	
	/// <summary>
	/// Uses the same input test as the platforms, so the spells and the platforms' drift begin on
	/// the same press.
	/// </summary>
	private IEnumerator WaitForInput()
	{
		string[] gamePadInputs = GameInfo.Instance.GamePadInput;
		while(true)
		{
			if(Aaru.Instance.CanStartRunning() && 
			   (Input.GetAxis(gamePadInputs[0]) >= 0.1f || Input.GetAxis(gamePadInputs[1]) >= 0.1f || 
			 Input.GetAxis(gamePadInputs[2]) >= 0.1f || Input.GetAxis(gamePadInputs[3]) >= 0.1f || 
			 Input.GetAxis("MovementHorizontal") >= 0.1f  || Input.GetAxis("MovementHorizontal") <= -0.1f))
			{
				break;
			}
			yield return null;
		}
		// The scheduler starts before the RotateToPos objects are told they can start.
		StartRandomSpellScheduler();
		// Only entries that are non-null and active in the hierarchy get CanStart, so inactive
		// phase-two objects are skipped here.
		int count = tangleProtStartRotList.Count;
		for(int i = 0; i < count; i++)
		{
			if(tangleProtStartRotList[i] != null && tangleProtStartRotList[i].gameObject.activeInHierarchy)
			{
				tangleProtStartRotList[i].CanStart();
			}
			
		}
	}
	
	/// <summary>
	/// Stops the rain, idles and centres the boss, then stops both schedulers by name; stopping by
	/// string only reaches coroutines started by string, which is why the schedulers are started
	/// that way.
	/// </summary>
	public void OutOfBossZone()
	{
		rainSystemScript.StopSpell();
		dawnBossMovementScript.ChangeState(DawnBossMovement.State.Idle);
		insideBossZone = false;
		dawnBossMovementScript.CenterBoss();
		StopCoroutine("SpellSchedulerOne");
		StopCoroutine("SpellSchedulerTwo");
	}
	
	/// <summary>
	/// The scheduler is chosen again at random, so re-entry may begin with either rain or the
	/// explosion.
	/// </summary>
	public void InsideOfBossZone()
	{
		insideBossZone = true;
		dawnBossMovementScript.ChangeState(DawnBossMovement.State.FollowPlayer);
		dawnBossMovementScript.CenterBoss();
		StartRandomSpellScheduler();
	}
	
	private void StartRandomSpellScheduler()
	{
		// The int overload excludes the upper bound, so only 1 or 2 is returned and the default
		// case is never taken.
		int randomSpell = Random.Range(1, 3);
		switch(randomSpell)
		{
			case 1:
				StartCoroutine("SpellSchedulerOne");
				break;
			case 2:
				StartCoroutine("SpellSchedulerTwo");
				break;
				default:
				break;
		}
	}
	
	/// <summary>
	/// Cycle: wait 1.7 to 2.5 s, rain for 10 to 14 s, wait 5 to 8 s, cast the explosion, then wait
	/// 4 to 5 s before looping.
	/// </summary>
	private IEnumerator SpellSchedulerOne()
	{
		while(insideBossZone)
		{
			yield return new WaitForSeconds(Random.Range(1.7f, 2.5f));
			if(!insideBossZone)
			{
				StopCoroutine("SpellSchedulerOne");
			}
			StartRain();
			// The same duration feeds both the shake and the wait, so the shake covers the whole
			// rain plus 2.3 s.
			float rainDuration = Random.Range(minRainDuration, maxRainDuration);
			StartCoroutine(DelayAbit(rainDuration));
			yield return new WaitForSeconds(rainDuration);
			if(!insideBossZone)
			{
				StopCoroutine("SpellSchedulerOne");
			}
			StopRain();
			yield return new WaitForSeconds(Random.Range(minBigAoeWait, maxBigAoeWait));
			if(!insideBossZone)
			{
				StopCoroutine("SpellSchedulerOne");
			}
			// The explosion itself is driven by the boss movement script through its
			// CastingExplosion state.
			StartBigAoe();
			StartCoroutine("DelayAbitTwo");
			yield return new WaitForSeconds(Random.Range(minBigAoeDuration, maxBigAoeDuration));
		}
	}
	
	/// <summary>
	/// Same spells in the other order: explosion, then a 7 to 12 s wait, then rain, with no wait
	/// between StopRain and the next loop's 1.7 to 2.5 s pause.
	/// </summary>
	private IEnumerator SpellSchedulerTwo()
	{
		while(insideBossZone)
		{
			yield return new WaitForSeconds(Random.Range(1.7f, 2.5f));
			if(!insideBossZone)
			{
				StopCoroutine("SpellSchedulerTwo");
			}
			StartBigAoe();
			StartCoroutine("DelayAbitTwo");
			yield return new WaitForSeconds(Random.Range(minBigAoeDuration, maxBigAoeDuration));
			
			if(!insideBossZone)
			{
				StopCoroutine("SpellSchedulerTwo");
			}
			yield return new WaitForSeconds(Random.Range(minRainWait, maxRainWait));
			if(!insideBossZone)
			{
				StopCoroutine("SpellSchedulerTwo");
			}
			StartRain();
			float rainDuration = Random.Range(minRainDuration, maxRainDuration);
			StartCoroutine(DelayAbit(rainDuration));
			yield return new WaitForSeconds(rainDuration);
			if(!insideBossZone)
			{
				StopCoroutine("SpellSchedulerTwo");
			}
			StopRain();
		}
	}
	
	/// <summary>
	/// Example: a duration of 12 shakes the screen for 14.3 s starting 0.8 s in, and clears
	/// isBossShaking 15.1 s after the start.
	/// </summary>
	private IEnumerator DelayAbit(float duration)
	{
		isBossShaking = true;
		yield return new WaitForSeconds(0.8f);
		if(insideBossZone)
		{
			// The shake is skipped if the player left the boss zone during the 0.8 s delay, but
			// the flag still stays set for the full wait.
			Aaru.Instance.ScreenShake(duration + 2.3f, 0.3f, 0.04f);
		}
		yield return new WaitForSeconds(duration + 2.3f);
		isBossShaking = false;
	}
	
	/// <summary>
	/// Fixed-length version for the explosion: 0.4 s lead, then a 4 s shake.
	/// </summary>
	private IEnumerator DelayAbitTwo()
	{
		isBossShaking = true;
		yield return new WaitForSeconds(0.4f);
		if(insideBossZone)
		{
			Aaru.Instance.ScreenShake(4.0f, 0.3f, 0.07f);
		}
		yield return new WaitForSeconds(4.0f);
		isBossShaking = false;
	}
	
	private IEnumerator SpawnKnockBackers()
	{
		yield break;
	}
	
	
	
	private void StartRain()
	{
		rainSystemScript.StartSpell();
	}
	
	private void StopRain()
	{
		rainSystemScript.StopSpell();
	}
				
	private void StartBigAoe()
	{
		dawnBossMovementScript.ChangeState(DawnBossMovement.State.CastingExplosion);
	}
	
	private void SpawnPusher()
	{
		
	}
	
	public override void StartLeftEvent()
	{
		leftDestroyed = true;
		phaseTwoCheck();
	}
	
	public override void StartMiddleEvent()
	{
		middleDestroyed = true;
		phaseTwoCheck();
	}
	
	public override void StartRightEvent()
	{
		rightDestroyed = true;
		phaseTwoCheck();
	}
	
	/// <summary>
	/// Runs after each part is destroyed; the phaseTwoActive guard makes the switch happen once
	/// even if an event repeats.
	/// </summary>
	public void phaseTwoCheck()
	{
		if(middleDestroyed && leftDestroyed && rightDestroyed && !phaseTwoActive)
		{
			phaseTwoActive = true;
			// Phase-two objects are activated before the RotateToPos loop, so its
			// activeInHierarchy test can now accept the ones that were inactive in phase one.
			for(int i=0; i< phaseTwoList.Count; i++)
			{
				phaseTwoList[i].SetActive(true);
			}
			for(int i=0; i< phaseOneList.Count; i++)
			{
				phaseOneList[i].SetActive(false);
			}
			int count = tangleProtStartRotList.Count;
			for(int i = 0; i < count; i++)
			{
				if(tangleProtStartRotList[i] != null && tangleProtStartRotList[i].gameObject.activeInHierarchy)
				{
					tangleProtStartRotList[i].CanStart();
				}
				
			}
		}
	}
	
	public void DisableInputTangleDeath()
	{
		StartCoroutine("DisableInputCoroutine");
	}
	
	/// <summary>
	/// Blocks player movement for disableInputDuration, 0.35 s by default.
	/// </summary>
	private IEnumerator DisableInputCoroutine()
	{
		Aaru.Instance.CanMove = false;
		yield return new WaitForSeconds(disableInputDuration);
		Aaru.Instance.CanMove = true;
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
	#endregion
}
