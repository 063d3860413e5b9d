using UnityEngine;

// This class handles the audio for hitting the tounge in the duskt level
public class EnemyTongueHit : MonoBehaviour 
{
	private void OnTriggerEnter (Collider hit) 
	{
		// Plays the hit sound only; all damage is handled elsewhere.
		if(hit.gameObject.tag == "Player")
			AudioController.Play("enemyTongueHit");
	}
}
