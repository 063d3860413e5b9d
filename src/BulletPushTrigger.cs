/*
 * Each physics step, nudges slow bullets inside the trigger along pushDirection, an angle in
 * radians as fed to Cos and Sin, scaled by pushAmmount.
 */
using UnityEngine;

public class BulletPushTrigger : MonoBehaviour 
{
	[SerializeField] private float pushDirection;
	[SerializeField] private float pushAmmount = 1.0F;
	
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void OnTriggerStay(Collider hit) 
	{
		if (hit.tag == "Bullet")
		{
			// Bullets at 9 units per second or faster are left alone, so pushing alone cannot
			// build much speed past that.
			if (hit.rigidbody.velocity.magnitude < 9)
			{
				hit.rigidbody.velocity += new Vector3(Mathf.Cos(pushDirection) * pushAmmount,Mathf.Sin(pushDirection) * pushAmmount,0);
			}
		}
	}
}
