/*
 * Boss tangle that, once its child tangles are gone, shows both tangle sprites, turns its collider
 * into a trigger, spins two rotators in opposite directions, turns yellow and fades in a glow.
 * Destroying it plays the Tangle animations and starts the left, middle or right spell event on
 * BossSpellController. The TangleStartEvent hook then runs for subclasses.
 */
using UnityEngine;
using System.Collections;

public class BigTangle : Tangle {

	private BossSpellController spellScript;
	[SerializeField]
	private Renderer coloredAnimObject;
	[SerializeField]
	private Renderer glowEffect;
    [SerializeField]
    protected RotateObject rotationScript1, rotationScript2;
	protected Material yellowTangleMaterial;
	
	[SerializeField]
	protected BigTangleType thisTangleType;
	protected enum BigTangleType
	{
		LEFT_BIG_TANGLE,
		MIDDLE_BIG_TANGLE,
		RIGHT_BIG_TANGLE,
		NONE
	};
	
	[SerializeField]
	private bool hasNoChild = false;
	
	protected override void Start () {
		base.Start();
		spellScript = GameObject.Find("BossSpells").GetComponent<BossSpellController>();
		// If there are still no children 0.1 s after Start, the collider becomes a trigger;
		// hasNoChild skips this wait and enables everything at once.
		StartCoroutine("EnableColliderIfNoChilds");
		if (hasNoChild) {
			EnableFunc();
			numberOfChilds = 0;
		}
	}
	
	void Awake () {
		base.Awake ();
		// If this material is missing from Resources, SetYellowMaterial keeps the current
		// material.
		yellowTangleMaterial = (Material)Resources.Load("YellowTangleMaterial", typeof(Material));
	}
	
	private void SetYellowMaterial () {
        if (yellowTangleMaterial != null)
        {
			coloredAnimObject.material = yellowTangleMaterial;
		}
	}
	
	private IEnumerator EnableColliderIfNoChilds () {
		yield return new WaitForSeconds(0.1f);
        if (numberOfChilds == 0)
        {
			collider.isTrigger = true;
		}
	}
	
	protected override void AllChildsDestroyed ()
	{
        EnableFunc();	
	}
	
	protected void EnableFunc () {
		tangle1.renderer.enabled = true;
		tangle2.renderer.enabled = true;
		collider.enabled = true;
		collider.isTrigger = true;
		tangle1.renderer.enabled = true;
		tangle2.Play();
		tangle1.Play();
        if (rotationScript1 != null)
        {
			rotationScript1.StartRotateSmooth(16.0f);
		}
		if (rotationScript2 != null)
        {
			rotationScript2.StartRotateSmooth(-16.0f);
		}
		// The yellow material is applied 1.1 s after enabling.
		Invoke("SetYellowMaterial", 1.1f);
		if (myGlowEffect != null)
        {
			StartCoroutine ("IncreaseColor");
		}
	}
	
	/// <summary>
	/// Fades the glow sprite from alpha 0 to its configured alpha in 60 increments, one about every
	/// 0.02 s plus a frame. The sprite comes from myGlowEffect, while the Renderer in glowEffect is
	/// switched on.
	/// </summary>
	private IEnumerator IncreaseColor () {
		float deltaColor = glowColor.a / 60.0f;
		float maxAlpha = glowColor.a;
		
		tk2dSprite theSprite = myGlowEffect.GetComponent<tk2dSprite>();
		glowColor = new Color(glowColor.r, glowColor.g, glowColor.b, 0);
		theSprite.color = glowColor;
		glowEffect.enabled = true;
		while (true) {
			yield return new WaitForSeconds(0.02f);
			glowColor += new Color (0, 0, 0, deltaColor);
			theSprite.color = glowColor;
			if (glowColor.a > maxAlpha) {
				break;
			}
			yield return 0;
		}
	}
	
	protected override void DestroyTangle () {
		base.DestroyTangle ();
		tangle1.Play("Tangle");
		tangle2.Play("Tangle");

		switch (thisTangleType) {
		case BigTangleType.LEFT_BIG_TANGLE:
			LeftTangleStartEvent();
			break;
		case BigTangleType.MIDDLE_BIG_TANGLE:
			MiddleTangleStartEvent();
			break;
		case BigTangleType.RIGHT_BIG_TANGLE:
			RightTangleStartEvent();
			break;
		// NONE starts no spell event.
		default:
			break;
		}
	}
	
	protected void LeftTangleStartEvent () {
		spellScript.StartLeftEvent();	
		TangleStartEvent();
	}
	
	protected void MiddleTangleStartEvent () {
		spellScript.StartMiddleEvent();	
		TangleStartEvent();
	}
	
	protected void RightTangleStartEvent () {
		spellScript.StartRightEvent();
		TangleStartEvent();	
	}
	
	protected virtual void TangleStartEvent () {}
	
	protected override void ScreenShake ()
	{
		// Each shake uses a random power from 0.85 to 1.1.
		float thePower = Random.Range (0.85f, 1.1f);
		Aaru.Instance.ScreenShake(thePower, 0.55f, 0.04f);
	}
}
