using UnityEngine;

/// <summary>
/// Turns its object so that its right side points at the player, or at otherThanPlayer when that
/// is set.
/// </summary>
public class RotateToObject : MonoBehaviour
{
	public Transform otherThanPlayer;

	// Turns before the physics step, so a script that removes it on a trigger and resets the angle
	// (EnemyBunny.Explode) keeps that angle.
	void FixedUpdate()
	{
		Transform target = otherThanPlayer;
		if (target == null)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if (player == null)
				return;
			target = player.transform;
		}
		Vector3 direction = target.position - transform.position;
		transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
	}
}
