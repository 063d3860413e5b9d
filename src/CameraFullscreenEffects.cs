/*
 * Drives the camera's fullscreen overlay, its black and white fades, and screen shake.
 * FullscreenEffect picks an overlay mode by number: 0 hides it, 1 starts the burning loop with a
 * shake, 2 ends that loop, 3 plays the night boss effect. Shake is a self-restarting coroutine
 * that jitters the camera and runs only if the GameInfo setting allows it. shakeCount counts
 * overlapping shake requests, and StopShake halts the shake only once it falls to zero.
 */
using UnityEngine;
using System.Collections;

public class CameraFullscreenEffects : MonoBehaviour
{
	public tk2dSprite guiFullscreen;
	public AlphaFade blackFade;
	public AlphaFade whiteFade;
	
	private bool screenShake;
	
	private int shakeCount;
	private float shakeTimeLeft;
	private float screenShakeSize = 0.1F;
	private float screenShakeRep = 0.05F;
	private float defShakeSize = 0.1F;
	
	private AspectUtility cameraAspect;
	
	void Awake()
	{	
		cameraAspect = gameObject.AddComponent<AspectUtility>();
		cameraAspect.SetCamera();
	
		if (GameInfo.Instance.ScreenShake == 1) screenShake = true;
		else screenShake = false;
	}
	
	void Start()
	{
		// After a death, both fades start fully transparent.
		if (GameInfo.Instance.JustDied)
		{
			blackFade.SetAlphaValue(0);
			whiteFade.SetAlphaValue(0);
		}
	}

	
	/// <summary>
	/// Each step offsets from the current position, not a rest point, so the camera wanders while
	/// shaking; it restarts itself by name so StopCoroutine("TheScreenShake") can end it.
	/// </summary>
	IEnumerator TheScreenShake()
	{
		transform.position = new Vector3(transform.position.x + Random.Range(-1.0F * screenShakeSize, 1.0F * screenShakeSize),transform.position.y + Random.Range(-1.0F * screenShakeSize, 1.0F * screenShakeSize),transform.position.z);
		yield return new WaitForSeconds(screenShakeRep);
		
		StartCoroutine("TheScreenShake");
	}
	
	public void FullscreenEffect(int mode)
	{	
		if (guiFullscreen)
		{
			switch (mode)
			{
				case 0:
					guiFullscreen.renderer.enabled = false;
					AudioController.Stop("burningScreenLong2");
				break;
				
				case 1:		
					guiFullscreen.SetSprite("Fullscreen_effect_1");
					AudioController.Play("burningScreenLong2");
					
					guiFullscreen.animation.CrossFade("FullscreenEffects_LoopStart_Anim",0.1F);
					guiFullscreen.animation.CrossFadeQueued("FullscreenEffects_Loop_Anim");
					
					ScreenShake(2f,0.5F,0.05F);
				break;
				
				case 2:
					AudioController.Stop("burningScreenLong2",0.2F);
					
					guiFullscreen.animation.Stop();
					guiFullscreen.animation.Play("FullscreenEffects_LoopEnd_Anim");
					
					StopScreenShake();
				break;
				
				case 3:
					guiFullscreen.SetSprite("Fullscreen_effect_black_001");
					guiFullscreen.animation.Stop();
					guiFullscreen.animation.Play("FullscreenEffects_NightBoss_Anim");
				
					audio.Play();
				break;
			}
		}
	}
	
	public void BlackFade(bool fadeIn = false)
	{
		if (fadeIn)
		{
			// Positive values fade in and negative ones fade out; the white fade-in uses 0.7 while
			// every other fade uses 0.08.
			if (blackFade != null) blackFade.FadeFromCurrent(0.08F);
		}
		
		else
		{
			if (blackFade != null) blackFade.FadeFromCurrent(-0.08F);
		}
	}
	
	
	public void WhiteFade(bool fadeIn = false)
	{
	
		if (fadeIn)
		{
			if (whiteFade != null) whiteFade.FadeFromCurrent(0.7F);
		}
		else
		{
			if (whiteFade != null) whiteFade.FadeFromCurrent(-0.08F);
		}
	}
	
	public void ScreenShake(float shakeTime, float shakeSize = 0.5F, float shakeRep = 0.05F)
	{
		// shakeTimeLeft holds the end time of the current shake, and a request is taken only if it
		// would end later: with an end at 10.0 and Time.time 9.0, a 2-second shake passes (1 < 2)
		// but a 0.5-second one does not.
		if (screenShake && shakeTimeLeft - Time.time < shakeTime) 
		{
			shakeTimeLeft = Time.time + shakeTime;
			
			screenShakeSize = shakeSize;
			screenShakeRep = shakeRep;
			shakeCount += 1;
			StopCoroutine("TheScreenShake");
			StartCoroutine("TheScreenShake");
		
			// A shakeTime of 0 leaves the shake running until StopScreenShake is called; a
			// positive time schedules its own matching StopShake.
			if (shakeTime > 0) StopScreenShake(shakeTime);
			
			PadVibration();
		}
		
	}
	
	public void StopScreenShake(float stopTime = 0)
	{
		// Goes through Invoke so each call later removes exactly one count from shakeCount.
		if (screenShake) Invoke("StopShake",stopTime);
	}
	
	private void StopShake()
	{
		shakeCount -= 1;
		if (shakeCount <= 0)
		{
			// A stop with none pending (a timed stop after an explicit one) must not go below zero,
			// and the ended shake no longer blocks a shorter new one.
			shakeCount = 0;
			shakeTimeLeft = 0;
			StopCoroutine("TheScreenShake");
			screenShakeSize = defShakeSize;
			
			StopPadVibration();
		}
	}
	
	void RunAspectUtility()
	{	
		cameraAspect.SetCamera();
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}
	
	private void PadVibration()
	{
	}
	
	private void StopPadVibration()
	{
	}
}
