/*
 * Sets the lightning animation speed each frame from the lightning's x distance to the player.
 * Past xPosToSlow the speed is a fixed 0.875, and within 7.5 units it is 0.8. Otherwise it is a
 * squared ramp capped at 1.5, and 0.2 is subtracted when the speed is applied.
 */
using UnityEngine;

public class LightningSpeedNight4 : MonoBehaviour {

	private float difference;
	private float animationSpeed = 1f;
	public Transform lightning;
	[SerializeField]
	private float xPosToSlow = 328f;

	// Update is called once per frame
	void Update () 
	{
		if(lightning.transform.position.x > xPosToSlow)
		{
			animationSpeed = 0.875f;	
		}
		else
		{
			difference = Aaru.Instance.transform.position.x - lightning.transform.position.x;
			
			if (difference < 7.5f)
			{
				animationSpeed = 0.8f;
				
			}
			else
			{
				// A difference of 10 gives 1.15 squared, about 1.32; from about 15 units on, the
				// 1.5 cap holds.
				animationSpeed = Mathf.Round(difference)/100*1.5f+1f;
				
				animationSpeed *= animationSpeed;
				if(animationSpeed > 1.5f)
				{
					animationSpeed = 1.5f;
				}
				
				
			}
			
		}
		 
		animation["MovingElectricity_night4_anim"].speed = animationSpeed-0.2f;
		
	}
}
