/*
 * Unity component whose public methods each act on its own GameObject: playing or stopping
 * animations, switching the collider or renderers, deactivating or destroying the object.
 */
using UnityEngine;

public class ObjectMessages : MonoBehaviour {
	public void PlayAnimation () {
		animation.Play();
	}
	public void StopAnimation () {
		animation.Stop();
	}
	public void PlaySpriteAnim () {
		GetComponent<tk2dAnimatedSprite>().Play();
	}
	/// <summary>
	/// Zero or no argument disables the collider; any other value, even a negative one, enables it.
	/// </summary>
	public void ColliderOnOff (int turnOn = 0) {
		if (turnOn == 0) {
			gameObject.collider.enabled = false;
		}
		else {
			gameObject.collider.enabled = true;
		}
	}
	public void ColliderToggle () {
		if (collider.enabled == true) {
			collider.enabled = false;
		}
		else {
			collider.enabled = true;
		}
	}
	/// <summary>
	/// destroyTime is a delay in seconds; zero destroys the object once the current frame's update
	/// finishes.
	/// </summary>
	public void DestroyObject (float destroyTime = 0) 
	{
		Destroy(gameObject, destroyTime);
	}
	public void DeactivateObject () {
		gameObject.SetActive(false);
	}
	public void WallBreak(){
		animation.Play();
	}
	public void EnableRenderer() {
		renderer.enabled = true;
	}
	public void DisableRenderer() {
		renderer.enabled = false;
	}
	/// <summary>
	/// Only the first MeshRenderer found is changed, and it may be on this object itself.
	/// </summary>
	public void EnableChildRenderer() {
		GetComponentInChildren<MeshRenderer>().enabled = true;
	}
	public void DisableChildRenderer() {
		GetComponentInChildren<MeshRenderer>().enabled = false;
	}
}
