/*
 * A tangle that shows itself as soon as it is enabled and, when destroyed, carries the player
 * away. OnEnable calls AllChildsDestroyed, which runs EnableFunc. That shows and plays both
 * sprites, makes the collider a trigger and spins the two rotators at +16 and −16. After 1.1 s it
 * applies the yellow material and the glow. DestroyTangle plays the Tangle clips, and after
 * tagWaitTime DoAfterSecs makes the player unkillable and untagged, cuts input and fades to black.
 * About 0.8 s later it moves the player to movePlayerLocation and asks the optional helper to
 * check.
 */
using UnityEngine;
using System.Collections;

public class FinalTangle : Tangle {

	[SerializeField]
	private Transform movePlayerLocation;

	[SerializeField]
	protected RotateObject rotationScript1;

	[SerializeField]
	protected RotateObject rotationScript2;



	private Material yellowTangleMaterial;

	[SerializeField]
	private Renderer coloredAnimObject;

	[SerializeField]
	private Renderer glowEffect;

	[SerializeField]
	private GameObject eminemTeleHelper;

	[SerializeField]
	private bool smallShake;

	[SerializeField]
	private float tagWaitTime = 0.01f;


	void Awake(){

		base.Awake ();
		// Resources.Load returns null when the asset is missing, which is why SetYellowMaterial
		// checks for null.
		yellowTangleMaterial = (Material)Resources.Load ("YellowTangleMaterial",typeof(Material));
	}
	

	
	public void EnableFinalTangle(){
		
	}
	
	private IEnumerator DoAfterSecs(){
		
		yield return new WaitForSeconds (tagWaitTime);
		
		
		base.DestroyTangle ();
		
		Aaru.Instance.gameObject.SendMessage ("UnKillable");
		// Clearing the player's tag stops tag-based checks from finding the player during the
		// transition.
		Aaru.Instance.tag = "Untagged";
		
		Aaru.Instance.StopAaru (true);
		Aaru.Instance.TurnOffAllInput (0);
		Aaru.Instance.FullscreenBlackFade (true);
		Aaru.Instance.gameObject.SendMessage	("DoTeleportEffectAaruDisappear");
		
		yield return new WaitForSeconds (0.8f);
		
		Aaru.Instance.SetPostionAndRotation(movePlayerLocation);

		if (eminemTeleHelper != null) {
			
			eminemTeleHelper.SendMessage ("CheckEminem");
		}
		
	}


	protected override void AllChildsDestroyed(){
			
		EnableFunc ();
	
	
		}

	//enables this tangle right when destroyed
	protected void EnableFunc(){

		tangle1.renderer.enabled = true;
		tangle2.renderer.enabled = true;	
		
		collider.enabled = true;
		collider.isTrigger = true;
		
		tangle1.renderer.enabled = true;
		tangle2.Play ();
		tangle1.Play ();

		gameObject.SetActive(true);
		

		if (rotationScript1 != null) {
			// An inactive rotator object is switched on first, because its coroutine-based
			// rotation cannot run while inactive.
			if(!rotationScript1.gameObject.activeInHierarchy)
				rotationScript1.gameObject.SetActive(true);

			rotationScript1.StartRotateSmooth(16f);
		}
		
		if (rotationScript2 != null) {
			if(!rotationScript2.gameObject.activeInHierarchy)
				rotationScript2.gameObject.SetActive(true);

			rotationScript2.StartRotateSmooth(-16f);
		}


		// Called by name after 1.1 s; coloredAnimObject and glowEffect must be assigned.
		Invoke ("SetYellowMaterial", 1.1f);
	}
	

	private void SetYellowMaterial(){
	
		if (yellowTangleMaterial != null) {
			coloredAnimObject.material = yellowTangleMaterial;
		}

		glowEffect.enabled = true;
	}
	
	
	
	
	protected override void DestroyTangle(){
		
		
		base.DestroyTangle ();
		tangle1.Play ("Tangle");
		tangle2.Play ("Tangle");
		
		StartCoroutine ("DoAfterSecs");
	
	}
	
	
	
	/// <summary>
	/// Virtual so that subclasses such as the dusk-boss variant can add to the enable step.
	/// </summary>
	protected virtual void OnEnable(){
		AllChildsDestroyed ();
		
	}



	protected override void ScreenShake(){

		// The duration is random between 1.2 and 1.5 s; smallShake picks which of two fixed
		// parameter sets is used.
		float time = Random.Range (1.2f, 1.5f);
		if(!smallShake)
			Aaru.Instance.ScreenShake (time, 0.65f, 0.035f);
		else
			Aaru.Instance.ScreenShake (time, 0.45f, 0.05f);
	}



}
