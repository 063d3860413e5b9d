/*
 * While the player stays inside this trigger, their upward velocity is capped at maxYRestriction;
 * downward speed is left alone.
 */
using UnityEngine;

public class MaxYTriggerZone : MonoBehaviour 
{
	#region VARIABLES
	[SerializeField]
	private float maxYRestriction = 10;
	#endregion
	#region METHODS
	void OnTriggerStay (Collider hit)
	{
		if(hit.tag == "Player")
		{
			// Example: with the default 10, a yVelocity of 15 becomes 10, while 6 or -20 is kept.
			if(Aaru.Instance.yVelocity > maxYRestriction)
			{
				Aaru.Instance.yVelocity = maxYRestriction;
			}
		}
	}
	#endregion
}
