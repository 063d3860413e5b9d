/*
 * Sets or adds velocity for the player and bullets touching this trigger, on enter, stay or exit
 * as the flags choose. The three handlers run the same logic, so they stay consistent only if
 * edited together. The player's velocity is held on Aaru.Instance, and a bullet's on its
 * Rigidbody.
 */
using UnityEngine;

public class PushZone : MonoBehaviour 
{
	public float xVelocity;
	public float yVelocity;
	
	public bool pushPlayer = true;
	public bool pushBullet;
	
	public bool addVelocity;
	public bool onTriggerEnter;
	public bool onTriggerExit;
	public bool onTriggerStay = true;
	
	public float maxXVelo = 50f;
	public float maxYVelo = 50f;
	
	private void OnTriggerStay (Collider hit) 
	{
		if(onTriggerStay)
		{
			if(pushPlayer)
			{
				if(hit.gameObject.tag == "Player")
				{
					if(!addVelocity)
					{
						// Without addVelocity, the zone's values replace the player's velocity
						// outright; (0, 20) stops sideways motion and sends the player straight
						// up.
						Aaru.Instance.xVelocity = xVelocity;
						Aaru.Instance.yVelocity = yVelocity;
					}
					else
					{
						// When adding would reach the cap, the sum is clamped to the cap on its
						// own side, e.g. -45 plus -10 with cap 50 becomes -50.
						if(Mathf.Abs(Aaru.Instance.xVelocity)+Mathf.Abs(xVelocity) < Mathf.Abs(maxXVelo))
						{
							Aaru.Instance.xVelocity+=xVelocity;
						}
						else
						{
							// The test adds magnitudes, so opposite signs also land here: 45 plus
							// -10 with cap 50 gives 35, which the clamp keeps whole.
							Aaru.Instance.xVelocity = ClampToCap(Aaru.Instance.xVelocity + xVelocity, maxXVelo);
						}
						
						// The y axis is checked on its own, so one axis can be clamped while the
						// other simply adds.
						if(Mathf.Abs(Aaru.Instance.yVelocity)+Mathf.Abs(yVelocity) < Mathf.Abs(maxYVelo))
						{
							Aaru.Instance.yVelocity+= yVelocity;
						}
						else
						{
							Aaru.Instance.yVelocity = ClampToCap(Aaru.Instance.yVelocity + yVelocity, maxYVelo);
						}
					}
				}
			}
			
			if(pushBullet)
			{	
				if(hit.gameObject.tag == "Bullet")
				{
					if(!addVelocity)
					{
						// Bullets take the zone's velocity with z set to 0.
						hit.rigidbody.velocity = new Vector3(xVelocity, yVelocity, 0f);
					}
					else
					{
						// Bullets are not clamped: the push is added only if both axes stay within
						// their caps, otherwise nothing changes. With x at 45, a push of 10 and a
						// cap of 50, the whole push is skipped.
						if(Mathf.Abs(hit.rigidbody.velocity.x)+Mathf.Abs(xVelocity) <= Mathf.Abs(maxXVelo))
						{
							if(Mathf.Abs(hit.rigidbody.velocity.y)+Mathf.Abs(yVelocity) <= Mathf.Abs(maxYVelo))
							{
								hit.rigidbody.velocity +=new Vector3(xVelocity, yVelocity, 0f);
							}
						}
					}
				}
			}
		}
	}
	
	private void OnTriggerEnter (Collider hit) 
	{
		if(onTriggerEnter)
		{
			if(pushPlayer)
			{
				if(hit.gameObject.tag == "Player")
				{
					if(!addVelocity)
					{
						// OnTriggerEnter runs once per entry, so addVelocity gives one kick here
						// rather than a push on every physics step.
						Aaru.Instance.xVelocity = xVelocity;
						Aaru.Instance.yVelocity = yVelocity;
					}
					else
					{
						if(Mathf.Abs(Aaru.Instance.xVelocity)+Mathf.Abs(xVelocity) < Mathf.Abs(maxXVelo))
						{
							Aaru.Instance.xVelocity+=xVelocity;
						}
						else
						{
							Aaru.Instance.xVelocity = ClampToCap(Aaru.Instance.xVelocity + xVelocity, maxXVelo);
						}
						
						if(Mathf.Abs(Aaru.Instance.yVelocity)+Mathf.Abs(yVelocity) < Mathf.Abs(maxYVelo))
						{
							Aaru.Instance.yVelocity+= yVelocity;
						}
						else
						{
							Aaru.Instance.yVelocity = ClampToCap(Aaru.Instance.yVelocity + yVelocity, maxYVelo);
						}
					}
				}
			}
			
			if(pushBullet)
			{	
				if(hit.gameObject.tag == "Bullet")
				{
					if(!addVelocity)
					{
						hit.rigidbody.velocity = new Vector3(xVelocity, yVelocity, 0f);
					}
					else
					{
						if(Mathf.Abs(hit.rigidbody.velocity.x)+Mathf.Abs(xVelocity) <= Mathf.Abs(maxXVelo))
						{
							if(Mathf.Abs(hit.rigidbody.velocity.y)+Mathf.Abs(yVelocity) <= Mathf.Abs(maxYVelo))
							{
								hit.rigidbody.velocity +=new Vector3(xVelocity, yVelocity, 0f);
							}
						}
					}
				}
			}
		}
	}
	
	private void OnTriggerExit (Collider hit) 
	{
		if(onTriggerExit)
		{
			if(pushPlayer)
			{
				if(hit.gameObject.tag == "Player")
				{
					if(!addVelocity)
					{
						// On exit, these are the values the player leaves with.
						Aaru.Instance.xVelocity = xVelocity;
						Aaru.Instance.yVelocity = yVelocity;
					}
					else
					{
						if(Mathf.Abs(Aaru.Instance.xVelocity)+Mathf.Abs(xVelocity) < Mathf.Abs(maxXVelo))
						{
							Aaru.Instance.xVelocity+=xVelocity;
						}
						else
						{
							Aaru.Instance.xVelocity = ClampToCap(Aaru.Instance.xVelocity + xVelocity, maxXVelo);
						}
						
						if(Mathf.Abs(Aaru.Instance.yVelocity)+Mathf.Abs(yVelocity) < Mathf.Abs(maxYVelo))
						{
							Aaru.Instance.yVelocity+= yVelocity;
						}
						else
						{
							Aaru.Instance.yVelocity = ClampToCap(Aaru.Instance.yVelocity + yVelocity, maxYVelo);
						}
					}
				}
			}
			
			if(pushBullet)
			{	
				if(hit.gameObject.tag == "Bullet")
				{
					if(!addVelocity)
					{
						hit.rigidbody.velocity = new Vector3(xVelocity, yVelocity, 0f);
					}
					else
					{
						if(Mathf.Abs(hit.rigidbody.velocity.x)+Mathf.Abs(xVelocity) <= Mathf.Abs(maxXVelo))
						{
							if(Mathf.Abs(hit.rigidbody.velocity.y)+Mathf.Abs(yVelocity) <= Mathf.Abs(maxYVelo))
							{
								hit.rigidbody.velocity +=new Vector3(xVelocity, yVelocity, 0f);
							}
						}
					}
				}
			}
		}
	}
	
	// Limits a velocity to the cap's size on either side, keeping its sign.
	private static float ClampToCap(float velocity, float cap)
	{
		// A negative cap works by its size, so a cap of -50 also limits to -50..50.
		return Mathf.Clamp(velocity, -Mathf.Abs(cap), Mathf.Abs(cap));
	}
}
