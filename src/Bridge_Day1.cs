using UnityEngine;

// This class handles the animations of the bridge and the SmoothSmith (wont actually do anything with him here, all that logic is handled in the SmoothSmith script)
public class Bridge_Day1 : MonoBehaviour 
{
	// References to the game object and animations etc
	public GameObject[] bridgePiece;
	/// <summary>
	/// Indexes come from animation events; an out-of-range index throws.
	/// </summary>
	public GameObject[] bridgeExplosion;
	public GameObject[] bridgeSmoke;
	
	// Plays one of the piece animations
	public void BridgePiece (int index) 
	{
		bridgePiece[index].animation.Play();
	}
	
	// Activates one of the explosions
	public void Explosion (int index) 
	{
		bridgeExplosion[index].SetActive(true);
	}
	
	// Activates one of the smokes
	public void Smoke (int index) 
	{
		bridgeSmoke[index].SetActive(true);
	}
	
	// This grabs the event sent if Aaru triggers it
	private void OnTriggerEnter (Collider hit) 
	{
		if(hit.gameObject.tag == "Player")
		{	
			// The collider is turned off first so the bridge animation plays only once.
			gameObject.collider.enabled = false;
			animation.Play();
		}
	}
}
