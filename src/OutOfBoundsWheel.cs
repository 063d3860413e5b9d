/*
 * When the player enters, picks the nearest of several wheel centres. While the player stays, it
 * sets the player's velocity to 10 units toward that centre in the x-y plane.
 */
using UnityEngine;

public class OutOfBoundsWheel : MonoBehaviour 
{
	public Transform[] wheelCenters;
	private Transform closestCenter;
	
	private float xDirection;
	private float yDirection;
	private float length;
	
	private void OnTriggerEnter (Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			closestCenter = wheelCenters[0];
			for (int i = 0; i < wheelCenters.Length; i++) 
			{
				// A later centre replaces the current one only if it is strictly closer, so ties
				// keep the earlier entry.
				if(Mathf.Abs(Vector3.Distance(hit.transform.position, closestCenter.position)) > Mathf.Abs(Vector3.Distance(hit.transform.position, wheelCenters[i].position)))
				{
					closestCenter = wheelCenters[i];
				}
			}
			
			// The direction is normalised in x and y only; an offset of (3, 4) gives (0.6, 0.8),
			// so the stay push is (6, 8).
			xDirection = closestCenter.position.x - hit.transform.position.x;
			yDirection = closestCenter.position.y - hit.transform.position.y;
			length = Mathf.Sqrt(xDirection*xDirection+yDirection*yDirection);
			xDirection/=length;
			yDirection/=length;
		}
	}
	
	private void OnTriggerStay(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			Aaru.Instance.xVelocity = xDirection * 10f;
			Aaru.Instance.yVelocity = yDirection * 10f;
		}
	}
}
