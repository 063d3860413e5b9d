/*
 * Passes on only the first Death message: to enemyScriptReceiver if set, otherwise to the parent
 * after disabling the parent's collider.
 */
using UnityEngine;

public class EnemyDeath : MonoBehaviour 
{
	public Transform enemyScriptReceiver;
	
	private int count = 0;
	
	void Death()
	{
		count++;
		if(count == 1)
		{
			if(!enemyScriptReceiver)		
			{
				transform.parent.collider.enabled = false;
				transform.parent.SendMessage("Death");
			}
			else
			{
				enemyScriptReceiver.SendMessage("Death");
			}
		}
	}
}
