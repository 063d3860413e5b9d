/*
 * Spins this object about the world z axis, either at steady speed or by easing up from rest. It
 * can also ease down, stop after a delay, or spin only while visible. FixedUpdate turns the object
 * while startRotating is set; the smooth start and stop coroutines rotate it themselves and hand
 * over to or from that flag.
 */
using UnityEngine;
using System.Collections;

public class RotateObject : MonoBehaviour 
{
	public float waitTime;
	public float zRotateSpeed;

	private bool startRotating;
	
	public bool startRotate = true;
	public bool smoothStart;
	private float currSpeed;
	
	public bool onVisible;
	public float smoothAcceleration = 5f;

	// Use this for initialization
	private void Start () 
	{	
		if(startRotate)
		{
			if(!smoothStart)
			{
				Invoke("StartRotate", waitTime);
			}	
			else
			{	
				StartCoroutine("StartRotateSmooth");
			}	
		}
	}
	
	private void FixedUpdate () 
	{
		
		if(startRotating)
		{
			// Each fixed step turns 0.02 × zRotateSpeed degrees. At Unity's default 0.02 s step
			// that equals zRotateSpeed degrees per second, so 90 gives a quarter turn each second.
			transform.Rotate(0f, 0f, 0.02f * zRotateSpeed, Space.World);
		}
	}
	
	public void StartRotate ()
	{	
		
		if(!smoothStart)
		{
			startRotating = true;
		}
		else
		{
			StartCoroutine("SmoothStart");
		}	
	}
	
	public void StartRotateSmooth()
	{
		StartCoroutine("SmoothStart");
	}
	
	public void StartRotateSmooth(float acceleration)
	{
		smoothAcceleration = acceleration;
		StartCoroutine("SmoothStart");
	}
	
	public void StopRotateSmooth()
	{
		// Cancelling SmoothStart first stops it from setting startRotating again after braking
		// begins.
		StopCoroutine("SmoothStart");
		StartCoroutine("SmoothStop");		
	}
	
	IEnumerator SmoothStart()
	{
		// At the default smoothAcceleration of 5 each step adds 0.25, so climbing from rest to 90
		// takes 360 steps.
		float acceleration = smoothAcceleration * 0.05f * Mathf.Sign(zRotateSpeed);
		yield return new WaitForSeconds(waitTime);
		// Speed rises by smoothAcceleration*0.05 each step, in zRotateSpeed's direction, until it
		// reaches zRotateSpeed, then steady rotation takes over.
		while(Mathf.Abs(currSpeed) < Mathf.Abs(zRotateSpeed))
		{	
			currSpeed += acceleration;
			transform.Rotate(0f, 0f, currSpeed * 0.005f, Space.World);
			yield return new WaitForSeconds(0.01f);
		}
		startRotating = true;
	}
	
	IEnumerator SmoothStop()
	{
		// Each braking step is 0.195 × smoothAcceleration, which is 0.975 at the default 5, 3.9
		// times the rise step.
		float acceleration = smoothAcceleration * 0.065f * 3f * Mathf.Sign(currSpeed);
		startRotating = false;
		// Stops once speed is at or below 3 either way; the step runs against the speed's sign.
		while(Mathf.Abs(currSpeed) > 3f)
		{	
			currSpeed -= acceleration;
			transform.Rotate(0f, 0f, currSpeed * 0.005f, Space.World);
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	public void StopRotate (float waitingTime)
	{
		Invoke("StopRotating", waitingTime);
	}
	
	public void StopRotating ()
	{
		startRotating = false;
		StopCoroutine("SmoothStart");
	}
	
	public void ZRotSpeed (float zSpeed)
	{
		zRotateSpeed = zSpeed;
	}
	
	private void OnBecameVisible()
	{
		if(onVisible)
		{
			StartRotate();
		}
	}
	
	private void OnBecameInvisible()
	{
		if(onVisible)
		{
			StopRotating();
		}
			
	}
	
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
