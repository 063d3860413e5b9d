/*
 * When a bullet enters, turns this sprite about z so that its local up axis points at the bullet,
 * then plays its animation.
 */
using UnityEngine;

public class EnemyMonkBulletLightning : MonoBehaviour {
	
	private tk2dAnimatedSprite animSprite;
	private float zRotation, yPos, xPos, length;
	
	void Start () {
		animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
	}
	
	void OnTriggerEnter(Collider hit)
	{		
		if (hit.gameObject.tag == "Bullet") 
		{
			xPos = transform.position.x - hit.transform.position.x;
			yPos = transform.position.y - hit.transform.position.y;
			length =  Mathf.Sqrt (xPos * xPos + yPos * yPos);
			xPos = xPos / length;
			yPos = yPos / length;
			
			// Atan only returns -90..90 and works here on the reversed vector; the two branches
			// turn this into the angle toward the bullet in 0..360. For example, a bullet straight
			// to the left gives 0 + 180 = 180, then -90 gives 90, which turns up to point left.
			zRotation = Mathf.RoundToInt (Mathf.Atan(yPos / xPos) * Mathf.Rad2Deg);
			if (xPos > 0.0f)
			{
				zRotation = zRotation + 180.0f;
			}
			else if (zRotation < 0.0f)
			{
				zRotation = 360.0f + zRotation;
			}
			zRotation -= 90.0f;
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, zRotation);
			animSprite.Play();
		}
	}
}
