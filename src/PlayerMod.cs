/*
 * Handles the player's death, the world-specific death screen, and the burn and paralysis effects.
 * Burn and paralysis share effectCounter, which DoTheFullscreen uses to switch Aaru's full-screen
 * effect on for the first active effect and off when none remain. Death runs once per life,
 * guarded by canKill and GameInfo.JustDied. When the death-screen clip completes, difficulty 3
 * hands off to HardcoreMode and other difficulties call Aaru.ExitingLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMod : MonoBehaviour {
	
	private GameObject DeathScreen;
	private AaruShoot AaruShootScript;
	
	private tk2dAnimatedSprite animDeath;
	
	public Transform damageEffects;
	private tk2dAnimatedSprite animDamageEffects;
	
	/// <summary>
	/// Toggled by Killable and UnKillable; while false, Death does nothing and burns end instead of
	/// killing.
	/// </summary>
	private bool canKill = true;
	
	private bool damageKill;
	private bool isParalyzed;
	
	private float xKnockback;
	private float yKnockback;
	
	/// <summary>
	/// Number of burn sources touching the player at once.
	/// </summary>
	private int burnCounter;
	/// <summary>
	/// Active burn count plus paralysis, shared so one effect ending does not clear the screen
	/// while another remains.
	/// </summary>
	private int effectCounter;
		
	// Use this for initialization
	void Start () {
		DeathScreen = GameObject.Find("DeathScreen");
		AaruShootScript = gameObject.GetComponent<AaruShoot>();
		
		if(DeathScreen != null){
			animDeath = DeathScreen.GetComponent<tk2dAnimatedSprite>();
		}
		
		animDamageEffects = damageEffects.GetComponent<tk2dAnimatedSprite>();
		
		// The death screen is prepared only when the previous life did not just end in death.
		if(!GameInfo.Instance.JustDied){
			if(DeathScreen != null){
				InitializeDeathScreen();
			}
		}
	}
	
	void Death () {
		if(canKill){
			// JustDied stops a second death from replaying the sequence.
			if(!GameInfo.Instance.JustDied){
				Aaru.Instance.CanPause = false;
				AaruShootScript.AaruIsDead();
				Aaru.Instance.tag = "Untagged";
				Aaru.Instance.SetGraphicsRotation(Vector3.zero);
				Aaru.Instance.EnableEverything(false);
				GameInfo.Instance.JustDied = true;
				Aaru.Instance.PlayAnimState(9,3);
				InitializeDeathScreen();

				GameInfo.Instance.DeathCount++;
				// Adds the time spent in this attempt to the level total.
				GameInfo.Instance.LevelTime += Time.time-GameInfo.Instance.LevelStartTime;
				StartCoroutine("DoDeathScreen");
			}
		}
	}
	
	void Killable () {
		canKill = true;
	}
	
	void UnKillable () {
		canKill = false;
	}
	
	void InitializeDeathScreen(){
		switch (GameInfo.Instance.WorldSelected) {
		case 0: //Sky
			// sharedMaterial changes the tint for every renderer using this material.
			DeathScreen.renderer.sharedMaterial.SetColor("_Tint", Color.white);
			animDeath.Play("DeathScreenBegin");
			break;
		case 1: //Sun
			DeathScreen.renderer.sharedMaterial.SetColor("_Tint", new Color(1f,0.75f,0.75f,1f));
			animDeath.Play("DeathScreenBegin");
			break;
		case 2: //Dusk
			// Dusk and Night use their own clips and leave the tint as it was.
			animDeath.Play("DeathScreenBeginDusk");
			break;
		case 3: //Night
			animDeath.Play("DeathScreenBeginNight");
			break;
		case 4: //Dawn
			DeathScreen.renderer.sharedMaterial.SetColor("_Tint", Color.white);
			animDeath.Play("DeathScreenBegin");
			break;
		default: //Sky
			DeathScreen.renderer.sharedMaterial.SetColor("_Tint", Color.white);
			animDeath.Play("DeathScreenBegin");
			break;
		}
		
		//Beginframe
		animDeath.Pause();
		// Paused on frame 0 so DoDeathScreen's Resume plays the clip from its start.
		animDeath.SetFrame(0);
	}
	
	IEnumerator DoDeathScreen () {
		yield return new WaitForSeconds(0.3f);
		
		Aaru.Instance.FullscreenEffect(0);
		AudioController.Play("playerDeath");
		DeathScreen.transform.localScale = new Vector3(DeathScreen.transform.localScale.x,DeathScreen.transform.localScale.y,DeathScreen.transform.localScale.z);
		animDeath.Resume();
		animDeath.animationCompleteDelegate = IsCompleteDeath;
		Aaru.Instance.ScreenShake(0.2f,0.5f,0.05f);
	}
	
	void IsCompleteDeath(tk2dAnimatedSprite sprite, int clipId){
		// Hardcore difficulty clears the death count and level time and lets HardcoreMode handle
		// the death; other difficulties call ExitingLevel with the current level index.
		if(GameInfo.Instance.GameDifficulty == 3){
			GameInfo.Instance.JustDied = false;
			GameInfo.Instance.DeathCount = 0;
			GameInfo.Instance.LevelTime = 0;
		
			HardcoreMode hardcoreModeScript = (HardcoreMode)FindObjectOfType(typeof(HardcoreMode));
			hardcoreModeScript.Death();
		}
		else{
			Aaru.Instance.ExitingLevel(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// dmgOrNot of 1 adds a burn source and -1 removes one. Only the step that brings the count to
	/// 1 starts the burn; later sources just add to it. Example: two sources enter (2), one leaves
	/// (1, no change), the other leaves (0, effect cleared).
	/// </summary>
	void Burn (int dmgOrNot = 1) {
		burnCounter += dmgOrNot;
		effectCounter += dmgOrNot;
		
		if(burnCounter == 1 && dmgOrNot == 1){
			DoTheFullscreen(true);
			AudioController.Play("sunburn");
			damageKill = true;
			animDamageEffects.Play("Burning");
			// Started by name so StopCoroutine with the same string can cancel it.
			StartCoroutine("BurnKill");
		}
		else if(burnCounter <= 0){
			// The counter is clamped at 0, and extra -1 calls are given back to effectCounter, so
			// neither is left negative.
			StopCoroutine("BurnKill");
			AudioController.Stop("sunburn");
			effectCounter -= burnCounter;
			burnCounter = 0;
			DoTheFullscreen(false);
			damageKill = false;
			animDamageEffects.Play("Transparant");
		}
	}
	
	/// <summary>
	/// Same counting as Burn but with its own kill coroutine, which allows only 0.25 seconds of
	/// exposure instead of 0.5.
	/// </summary>
	void BurnDayBossSunrayRotation (int dmgOrNot = 1) {
		burnCounter += dmgOrNot;
		effectCounter += dmgOrNot;
		
		if(burnCounter == 1 && dmgOrNot == 1){
			DoTheFullscreen(true);
			AudioController.Play("sunburn");
			damageKill = true;
			animDamageEffects.Play("Burning");
			StartCoroutine("BurnKillDayBossSunrayRotation");
		}
		else if(burnCounter <= 0){
			StopCoroutine("BurnKillDayBossSunrayRotation");
			AudioController.Stop("sunburn");
			effectCounter -= burnCounter;
			burnCounter = 0;
			DoTheFullscreen(false);
			damageKill = false;
			animDamageEffects.Play("Transparant");
		}
	}
	
	IEnumerator BurnKill () {
		// The player survives only if every burn source leaves within this half second.
		yield return new WaitForSeconds(0.5f);
		
		if(damageKill){
			// While unkillable, the burn ends instead of killing, by removing every count.
			if(canKill){ 
				Death();
			}
			else{
				// With burnCounter 2 this calls Burn(-2), dropping both counters by 2 and running
				// the cleanup branch.
				Burn(-burnCounter);
			}
		}
		else{
			animDamageEffects.Play("Transparant");
		}
	}
	
	IEnumerator BurnKillDayBossSunrayRotation () {
		yield return new WaitForSeconds(0.25f);
		
		if(damageKill){
			if(canKill){ 
				Death();
			}
			else{
				BurnDayBossSunrayRotation(-burnCounter);
			}
		}
		else{
			animDamageEffects.Play("Transparant");
		}
	}
	
	void StopDamage () {
		Burn(-1);
	}
	
	IEnumerator ParalyzePlayer (float paraTime) {
		// A paralysis starting while one is active kills the player.
		if(isParalyzed){
			Death();
			StopCoroutine("ParalyzePlayer");
		}
		
		isParalyzed = true;
		
		effectCounter ++;
		DoTheFullscreen(true);
		// Movement speed is capped at 5 for the duration and set to 10 afterwards.
		ParaPlayer(5);
		animDamageEffects.Play("Paralyze");
		
		yield return new WaitForSeconds(paraTime);
		
		effectCounter --;
		DoTheFullscreen(false);
		ParaPlayer(10);
		animDamageEffects.Play("Transparant");
		
		isParalyzed = false;
	}
	
	void ParaPlayer (int moveSpeed) {
		Aaru.Instance.maxXSpeed = moveSpeed;
	}
	
	void DoTheFullscreen (bool doEffect) {
		// The effect switches on only for the first active effect, and off whenever none remain
		// whatever doEffect is. With burn and paralysis both active, ending one leaves the count
		// at 1 and the screen unchanged.
		if(doEffect && effectCounter == 1){
			Aaru.Instance.FullscreenEffect(1);
		}
		else if(effectCounter < 1){
			Aaru.Instance.FullscreenEffect(2);
		}
	}
	
	void OnDisable () {
		StopAllCoroutines();
	}
}
