/*
 * Handles teleport, appear, disappear and kill effects with particle bursts and a scanline shader
 * swap. Before a teleport, a paused copy of the current sprite is left at the departure point with
 * a downward scanline. After it, the character's own material sweeps upward. Each effect writes
 * the level time into _ResetTime, and afterTeleportEffect later hides the copy and restores the
 * standard shader. Start must run first, as it fills particleSystems and the sprite references.
 */
using UnityEngine;
using System.Collections;

public class TeleportEffect : MonoBehaviour {

	public GameObject teleportEffectPre; // A particle system to play before the teleport, e.g. teleporting  out
	public GameObject teleportEffectPost;
	
	public Transform AaruBody;
	public Transform forEverAlone;
	
	
	public Color _ScanlineColour;

	/// <summary>
	/// Holds the pre and post prefabs in Effect order, so casting an Effect to int indexes it;
	/// filled in Start.
	/// </summary>
	private GameObject[] particleSystems;
	[SerializeField] private Renderer _renderer_AaruCurrent;
	[SerializeField] private Renderer _renderer_AaruForeverAlone;
	private tk2dAnimatedSprite aaruForeverAloneSprite;
	private tk2dAnimatedSprite aaruAnimSprite;
	[SerializeField] private Shader ScanlineShader;
	public Shader StandardShader;
	
	public float _ScanlineWidth = 5.0f;
	/// <summary>
	/// Sent to the shader as _ScanLineDuration; afterTeleportEffect waits twice this before
	/// restoring, so 1.0 gives 2 seconds.
	/// </summary>
	public float _ScanlineDuration = 1.0f;
	
	private enum Effect{
		Pre =0,
		Post = 1
	}
	
	/// <summary>
	/// Cast to float for _ScanLineDirection: Up sends 1, Down sends -1.
	/// </summary>
	private enum ScanLineDirection{
		Up = 1,
		Down =-1
	}
	
	void Start () {
		// Setting sharedMaterial changes the material asset shared by every renderer using it, not
		// just this one.
		_renderer_AaruCurrent.sharedMaterial.shader = StandardShader;
		if(forEverAlone != null){
			aaruForeverAloneSprite = forEverAlone.GetComponent<tk2dAnimatedSprite>();
			
		}
		aaruAnimSprite = AaruBody.GetComponent<tk2dAnimatedSprite>();
		
		if(_renderer_AaruForeverAlone != null){
			_renderer_AaruForeverAlone.enabled = false;
		}
		
		particleSystems = new GameObject[]{teleportEffectPre, teleportEffectPost};
		
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
		_renderer_AaruCurrent.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
	}
	
	/// <summary>
	/// Does the teleport effect before teleporting.
	/// </summary>
	void DoTeleportEffectPre(){
 
		/// turn on the shadow character..
		_renderer_AaruForeverAlone.enabled = true;
		// pin it to the teleporting point..
		forEverAlone.position = AaruBody.position;
		forEverAlone.rotation = AaruBody.rotation;
		
		// Copies the current frame onto the copy and pauses it so it stays a still image.
		aaruForeverAloneSprite.SetSprite(aaruAnimSprite.spriteId);		
		aaruForeverAloneSprite.Pause();
		
		aaruForeverAloneSprite.scale = aaruAnimSprite.scale;
		// Unparenting leaves the copy at the departure point when this object moves.
		forEverAlone.parent = null;
		
	 	// A Unity object in a condition is false when unassigned, so an empty slot skips the
	 	// particles.
	 	if(particleSystems[0]){ // Play the particle system at the current location
	 		DropParticleSystem(Effect.Pre);
	 	}
		
		
		// Reading material gives this renderer its own copy; sharedMaterial then refers to that
		// copy, so the calls below set it too.
		_renderer_AaruForeverAlone.material.shader = ScanlineShader;
		_renderer_AaruForeverAlone.material.SetFloat("_ResetTime",Time.timeSinceLevelLoad);
		_renderer_AaruForeverAlone.material.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Down);
		_renderer_AaruForeverAlone.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
		_renderer_AaruForeverAlone.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
		_renderer_AaruForeverAlone.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
	}
		
	
	/// <summary>
	/// Does the teleport effect after teleported
	/// </summary>
	void DoTeleportEffectPost(){		
		// Runs after the move, so the particles spawn at the destination and the character sweeps
		// in upward.
		if(particleSystems[1]){ // Play the particle system at the destinating point
	 		DropParticleSystem(Effect.Post);
	 	}
		_renderer_AaruCurrent.sharedMaterial.shader = ScanlineShader;
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ResetTime",Time.timeSinceLevelLoad);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Up);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
		_renderer_AaruCurrent.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
		StartCoroutine("afterTeleportEffect");
	}
	
	void DoTeleportEffectAaruDisappear(){
		if(particleSystems[1]){ // Play the particle system at the destinating point
	 		DropParticleSystem(Effect.Post);
	 	}
		_renderer_AaruCurrent.sharedMaterial.shader = ScanlineShader;
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ResetTime",Time.timeSinceLevelLoad);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Down);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
		_renderer_AaruCurrent.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
		StartCoroutine("afterTeleportEffect");
	}
	
	void DoTeleportEffectAaruAppear(){
		if(particleSystems[1]){ // Play the particle system at the destinating point
	 		DropParticleSystem(Effect.Post);
	 	}
		_renderer_AaruCurrent.sharedMaterial.shader = ScanlineShader;
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ResetTime",Time.timeSinceLevelLoad);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Up);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
		_renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
		_renderer_AaruCurrent.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
		StartCoroutine("afterTeleportEffect");
	}
	
	void resetShader(Renderer rend){
		rend.sharedMaterial.shader = StandardShader;
	}
	
	public IEnumerator afterTeleportEffect(){
		yield return new WaitForSeconds(_ScanlineDuration * 2.0f);
		// Hides the copy left by DoTeleportEffectPre; the null check allows scenes without one.
		if(_renderer_AaruForeverAlone != null){
			_renderer_AaruForeverAlone.enabled = false;
		}
		resetShader(_renderer_AaruCurrent);
	}
	
	void DoKillEffect(){
		if(particleSystems[1]){ // Play the particle system at the destinating point
	 		DropParticleSystem(Effect.Post);
	 	}
		// Uses material, so only this renderer gets the scanline shader and the original shared
		// asset is left unchanged.
		_renderer_AaruCurrent.material.shader = ScanlineShader;
		_renderer_AaruCurrent.material.SetFloat("_ResetTime",Time.timeSinceLevelLoad);
		_renderer_AaruCurrent.material.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Down);
		_renderer_AaruCurrent.material.SetFloat("_ScanLineDuration", _ScanlineDuration);
		_renderer_AaruCurrent.material.SetFloat("_ScanLineWidth", _ScanlineWidth);
		_renderer_AaruCurrent.material.SetColor("_ScanLineColour", _ScanlineColour);
		
		// Freezes the sprite animation on this object while the downward scanline plays.
		gameObject.GetComponent<tk2dAnimatedSprite>().Pause();
		
		StartCoroutine("afterTeleportEffect");
	}
	
	void OnDestroy(){
		if(_renderer_AaruCurrent != null){
			// Restores the standard shader so the shared material is not left with the scanline
			// shader.
			_renderer_AaruCurrent.sharedMaterial.shader = StandardShader;
		}
	}
	
	void OnDisable(){
		// Cancels any pending afterTeleportEffect, so its hide and shader restore do not run for
		// that effect.
		StopAllCoroutines();
	}
	/// For dropping particle system somewhere else..
	void DropParticleSystem(Effect index){
		GameObject instParticleSystem = (GameObject)Instantiate(particleSystems[(int)index]);
		if(index == Effect.Post){	
	 		// Post particles are parented to this object and follow it; Pre particles stay where
	 		// they spawned.
	 		instParticleSystem.transform.parent = transform;
		}
		instParticleSystem.transform.position = transform.position;
		
 		instParticleSystem.GetComponent<ParticleSystem>().Play(true);
 		// Destroys the instance once its main duration has elapsed.
 		Destroy(instParticleSystem, instParticleSystem.GetComponent<ParticleSystem>().duration);
	}
}
