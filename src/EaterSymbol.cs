/*
 * While a bullet stays in the trigger, moves the symbol toward it at moveSpeed units per second at
 * a fixed z of -2.01. When the symbol reaches the bullet, it tells the bullet to destroy itself; a
 * bullet entering plays an attack sound.
 */
using UnityEngine;

public class EaterSymbol : MonoBehaviour
{
	public int moveSpeed = 70;
	public Transform symbolTransform;

	private Vector3 bulletPos;

	void OnTriggerStay(Collider hit)
	{
		if (hit.gameObject.tag == "Bullet")
		{
			bulletPos = new Vector3(hit.transform.position.x, hit.transform.position.y, -2.01f);
			symbolTransform.position = Vector3.MoveTowards(symbolTransform.position, bulletPos, moveSpeed * Time.deltaTime);
			// Exact equality works because MoveTowards returns the target itself once it is within
			// one step.
			if (symbolTransform.position == bulletPos)
			{
				hit.gameObject.SendMessage("DestroyBullet");
			}
		}
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Bullet")
		{
			AudioController.Play ("dawnEaterSymbolAttack", symbolTransform);
		}
	}
}
