/*
 * Teleports the player when they touch this tangle and afterwards changes the boss fight according
 * to the tangle's type. Touching the trigger calls DestroyTangle, which either starts the teleport
 * or, for a phase-two tangle when KillBossDetector reports no phase-two tangles left, moves the
 * boss graphics to a fixed position. WaitAMoment hides the player, blacks the screen and moves
 * them, then sends CheckIfLoaded to eminemHelper; FinishedLoadingTeleport starts DoAfterLoad,
 * which restores camera, input and player and then tells the spell controller whether the player
 * is back inside the boss zone. Only then does it run the base tangle destruction.
 */
using UnityEngine;
using System.Collections;

public class DawnTangle : BigTangle 
{
	#region CLASS_VARIABLES
	[SerializeField]
	private Transform teleportToLocationT;
	private Vector3 teleportToLocationV;
	private DawnSpellController spellControllerScript;
	[SerializeField]
	private GameObject bossSpellG;
	[SerializeField]
	private GameObject tangleProtectionG;
	[SerializeField]
	private GameObject cameraModifiersG;
	[SerializeField]
	private GunPositionResetter gunPosSetter;
	private CameraModifers camModScript;
	[SerializeField]
	private GameObject eminemHelper;
	[SerializeField]
	private bool phaseTwohome;
	[SerializeField]
	private int checkPointParameter;
	[SerializeField]
	private DawnBossCheckPoint checkPointScript;
	[SerializeField]
	private float zoomSize = 11.0f;
	#endregion
	#region METHODS
	/// <summary>
	/// Cached in Awake so DestroyTangle can use it even if it fires before Start.
	/// </summary>
	void Awake ()
	{
		spellControllerScript = bossSpellG.GetComponent<DawnSpellController>();
	}

	// Use this for initialization
	new void Start () 
	{
		// BigTangle's Start is hidden with new rather than overridden, so it has to be called
		// explicitly here.
		base.Start();
		teleportToLocationV = teleportToLocationT.position;
		camModScript = cameraModifiersG.GetComponent<CameraModifers>();
	}
	protected override void DestroyTangle ()
	{
		if(phaseTwohome)
		{
			GetComponent<KillBossDetector>().KillBossDetectorGo();
			// KillBossDetectorGo runs first, so the count read here already reflects this tangle.
			if(KillBossDetector.phaseTwoTanglesLeft != 0)
			{
				StartCoroutine("WaitAMoment");
			}
			//sends the boss down
			else
			{
				spellControllerScript.bossGraphicsG.transform.position = new Vector3(25.437f, -29.81f, spellControllerScript.bossGraphicsG.transform.position.z);
			}
		}
		else
		{
			// Non-phase-two tangles always teleport.
			StartCoroutine("WaitAMoment");
		}
	}

	private void OnTriggerEnter (Collider hit)
	{
		if(hit.tag == "Player")
		{
			DestroyTangle();
		}
	}
	
	/// <summary>
	/// The player is made unkillable and untagged first, so Player-tag triggers ignore them while
	/// invisible.
	/// </summary>
	private IEnumerator WaitAMoment()
	{
		yield return new WaitForSeconds(0.01f);
		Aaru.Instance.SendMessage("DoTeleportEffectAaruDisappear");
		Aaru.Instance.gameObject.SendMessage("UnKillable");
		Aaru.Instance.tag = "Untagged";
		Aaru.Instance.StopAaru(true);
		Aaru.Instance.TurnOffAllInput(0);
		Aaru.Instance.EnableEverything(false);
		Aaru.Instance.FullscreenBlackFade(true);
		// Waits for the black fade before moving the player, so the jump is not seen.
		yield return new WaitForSeconds(0.8f);
		AudioController.Stop("dawnBossRainSpell", 0.5f);
		Aaru.Instance.SetPosition(teleportToLocationV);
		// The rest of the sequence continues in DoAfterLoad once FinishedLoadingTeleport is
		// called.
		eminemHelper.SendMessage("CheckIfLoaded");
	}

	private void FinishedLoadingTeleport()
	{
		StartCoroutine("DoAfterLoad");
	}

	private IEnumerator DoAfterLoad()
	{
		// The camera is placed on the teleport point at z = -10 before the zoom and fade-in.
		Camera.main.transform.position = new Vector3(teleportToLocationV.x, teleportToLocationV.y, -10);
		AudioController.Stop("dawnBossRainSpell", 0.5f);
		Aaru.Instance.EnableCamera(true);
		ChangeCameraZoom(zoomSize);
		yield return new WaitForSeconds(0.3f);
		Aaru.Instance.SendMessage("DoTeleportEffectAaruAppear");
		AudioController.Play("playerTeleport");
		yield return new WaitForSeconds(0.06f);
		// The screen is faded back in 0.36 s after DoAfterLoad starts, after the appear effect has
		// begun.
		Aaru.Instance.FullscreenBlackFade(false);
		Aaru.Instance.EnableEverything(true);
		Aaru.Instance.TurnOnAllInput();
		Aaru.Instance.HasLandedAfterCharge = true;
		Aaru.Instance.StopAaru(false);
		Aaru.Instance.PlayAnimState(8, 0.1f);
		// The player becomes killable again and is tagged Player 0.4 s later, while input is
		// restored at once.
		StartCoroutine("AllowKillInSecs");
		Aaru.Instance.xVelocity = 0;
		Aaru.Instance.yVelocity = 0;

		// A NONE tangle sends the player back into the boss zone, restarting the spells, and
		// records checkPointParameter with the checkpoint script; any other type leaves the zone
		// and stops the spells.
		if(thisTangleType == BigTangle.BigTangleType.NONE)
		{
			Aaru.Instance.StopScreenShake(0);
			spellControllerScript.InsideOfBossZone();
			spellControllerScript.DisableInputTangleDeath();
			checkPointScript.DestroyTangle(checkPointParameter);
			// Knock-back balls cannot push the player for the 0.5 s that UnImmuneInSecs waits.
			KnockBackBall.aaruImmune = true;
			StartCoroutine("UnImmuneInSecs");
		}
		else
		{
			Aaru.Instance.StopScreenShake(0);
			spellControllerScript.OutOfBossZone();
			spellControllerScript.DisableInputTangleDeath();
		}
		
		if(tangleProtectionG != null)
		{
			Destroy(tangleProtectionG);
		}
		
		// The base destruction runs last, after the zone change and the protection object's
		// removal.
		base.DestroyTangle();
	}
	
		private IEnumerator UnImmuneInSecs()
	{
		yield return new WaitForSeconds(0.5f);
		KnockBackBall.aaruImmune = false;
	}
	
	private IEnumerator AllowKillInSecs()
	{
		yield return new WaitForSeconds(0.4f);
		Aaru.Instance.gameObject.SendMessage("Killable");
		Aaru.Instance.tag = "Player";
	}

	/// <summary>
	/// Overridden with an empty body, so BigTangle's handling for this case does not run for this
	/// tangle.
	/// </summary>
	protected override void AllChildsDestroyed ()
	{
	}
	
	/// <summary>
	/// The 0.001 second argument is passed to ZoomEnter with the size.
	/// </summary>
	private void ChangeCameraZoom(float camSize)
	{
		camModScript.ZoomEnter(camSize, 0.001f);
	}
	#endregion
}
