/*
 * Makes a child sprite copy its parent sprite's alpha and spin around z while active. TurnOn and
 * TurnOff schedule the switch after a delay, and each call cancels the one before it, so only the
 * last request takes effect.
 */
using UnityEngine;

public class FullscreenEffectDarknessChild : MonoBehaviour {
	tk2dSprite parentSprite;
	tk2dSprite theSprite;
	
	public int zRotateSpeed = 30;
	public bool isActive;
	
	bool turnItOn = true;
	
	void Start()
	{
		parentSprite = transform.parent.GetComponent<tk2dSprite>();
		theSprite = gameObject.GetComponent<tk2dSprite>();
	}
	
	void Update () 
	{
		if(isActive)
		{
			theSprite.color = new Color(1.0f, 1.0f, 1.0f, parentSprite.color.a);
			transform.Rotate(0,0, Time.deltaTime * zRotateSpeed);
		}
	}
	
	public void TurnOn( float waitTime )
	{
		turnItOn = true;
		CancelInvoke("TurnOnOff");
		Invoke("TurnOnOff", waitTime);
	}
	
	public void TurnOff( float waitTime )
	{
		turnItOn = false;
		CancelInvoke("TurnOnOff");
		Invoke("TurnOnOff", waitTime);
	}
	
	void TurnOnOff()
	{
		isActive = turnItOn;
		if(!turnItOn)
		{
			// Update stops copying the alpha once inactive, so it is zeroed here to hide the
			// sprite.
			theSprite.color = new Color(1.0f, 1.0f, 1.0f, 0);
		}
	}
}
