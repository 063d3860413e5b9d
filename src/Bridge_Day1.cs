using UnityEngine;

// This class handles the animations of the bridge and the SmoothSmith (wont actually do anything with him here, all that logic is handled in the SmoothSmith script)
public class Bridge_Day1 : MonoBehaviour 
{
	// References to the game object and animations etc
	public GameObject[] bridgePiece;
	/// <summary>
	/// Indexes come from animation events; an out-of-range num throws.
	/// </summary>
	public GameObject[] bridgeExplosion;
	public GameObject[] bridgeSmoke;
	
	// Plays one of the piece animations
	public void BridgePiece (int num) 
	{
		bridgePiece[num].animation.Play();
	}
	
	// Activates one of the explosions
	public void Explosion (int num) 
	{
		bridgeExplosion[num].SetActive(true);
	}
	
	// Activates one of the smokes
	public void Smoke (int num) 
	{
		bridgeSmoke[num].SetActive(true);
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
