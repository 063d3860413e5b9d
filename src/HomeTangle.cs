/*
 * Ends the level from the home tangle. DestroyTangle, reached through CallHome, hides the cursor,
 * fades to black, cuts input, makes the player unkillable, and after 0.5 s moves the camera and
 * player to teleportToLocationT. When FinishedLoadingTeleport runs, DoAfterLoad clears
 * cleanUpList, shows the end image and unloads unused assets. It then fades back in and pins the
 * player in place, shows the kill frame and destroys the power sources. Next it shakes the screen
 * and ramps bloom along myCurve for five seconds. After timeUntilLevelExit it sends FinishTheLevel
 * to this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeTangle : Tangle {

	[SerializeField]
	private Transform teleportToLocationT;

	[SerializeField]
	private GameObject bossGoAnimSpriteG;

	[SerializeField]
	private Renderer killBossFrameRenderer;

	[SerializeField]
	private GameObject mainCamera;

	[SerializeField]
	private AnimationCurve myCurve;

	private BloomAndLensFlares bloomScript;

	[SerializeField]
	private GameObject eminemHelper;

	[SerializeField]
	private GameObject endAreaImage;

	private Renderer cursor;
       
	[SerializeField]
	private List<GameObject> PowerSourceToDestroy = new List<GameObject>();

	[SerializeField]
	private float timeUntilLevelExit = 5;

   	[SerializeField]
	private List<GameObject> cleanUpList = new List<GameObject>();
   
	

	void Awake(){
		// mainCamera must carry a BloomAndLensFlares component for BloomRoutine to work.
		bloomScript = mainCamera.GetComponent<BloomAndLensFlares> ();
	}

	
	// Use this for initialization
	void Start () {
		// If no object named Cursor exists, Find returns null and reading its renderer throws.
		cursor = GameObject.Find ("Cursor").renderer;
	}
	
	public void CallHome(){

		DestroyTangle ();
	
	}

	protected override void DestroyTangle(){
		StartCoroutine ("TeleNextFrame");

	}
	protected override void AllChildsDestroyed(){
	}
	
	private IEnumerator TeleNextFrame(){
		Aaru.Instance.CanPause = false;
		Aaru.Instance.tag = "Untagged";
		// Detaching the player from any parent keeps the later position writes in world space.
		Aaru.Instance.transform.parent = null;
		

		yield return new WaitForEndOfFrame();

		if(cursor)
			cursor.enabled = false;


		Aaru.Instance.FullscreenBlackFade (true);
		Aaru.Instance.TurnOffAllInput (0);

		Aaru.Instance.EnableEverything (false);

		Aaru.Instance.gameObject.SendMessage("UnKillable");
		

		yield return new WaitForSeconds (0.5f);

		// The camera keeps z = −10 so it stays in front of the scene while centred on the spot.
		mainCamera.transform.position = new Vector3(teleportToLocationT.position.x, teleportToLocationT.position.y, -10);
		Aaru.Instance.SetPosition (teleportToLocationT.position);
		eminemHelper.SendMessage ("CheckEminem");
	}

	private void FinishedLoadingTeleport(){

		StartCoroutine ("DoAfterLoad");
	}

	private IEnumerator DoAfterLoad(){

		yield return new WaitForSeconds (0.3f);


		for(int a = 0; a < cleanUpList.Count;a++)
		{
			if(cleanUpList[a] != null)
			   Destroy (cleanUpList[a]);
		}

		if(endAreaImage != null)
			endAreaImage.SetActive (true);

		yield return new WaitForSeconds (0.3f);

		Resources.UnloadUnusedAssets();
		

		yield return new WaitForSeconds (0.7f);
	
		audio.Play ();
		Aaru.Instance.FullscreenBlackFade(false);
		StartCoroutine ("KeepAaruInAir");
		Aaru.Instance.GetAnimStateRenderer ("Graphics_Body").enabled = false;

		killBossFrameRenderer.enabled = true;

		if (bossGoAnimSpriteG != null)
			bossGoAnimSpriteG.SendMessage ("DoKillEffect");

		for (int a = 0; a < PowerSourceToDestroy.Count; a++) {
		
			if(PowerSourceToDestroy[a] != null)
				Destroy(PowerSourceToDestroy[a]);

		}
		
		Aaru.Instance.ScreenShake (4, 0.30f, 0.05f);

		StartCoroutine("BloomRoutine");
		yield return new WaitForSeconds (timeUntilLevelExit);
		
		gameObject.SendMessage ("FinishTheLevel");

	}

	private IEnumerator KeepAaruInAir(){

		// This loop runs every frame until the object is disabled or destroyed, zeroing velocity
		// and snapping the player back to the spot.
		while (true) {

			Aaru.Instance.xVelocity = 0;
			Aaru.Instance.yVelocity = 0;
			Aaru.Instance.transform.position = teleportToLocationT.position; 

			yield return 0;
		}
		
	}

	private IEnumerator BloomRoutine()
	{
		bloomScript.enabled = true;
		float startTime = Time.time;
		while (true)
		{
			// The curve is sampled at the time elapsed. The loop ends on the first frame after
			// five seconds, and that frame's value is left in place.
			bloomScript.bloomThreshhold = myCurve.Evaluate(Time.time - startTime);

			if(Time.time - startTime > 5)
				break;
			
			yield return 0;
		}
	}
}
