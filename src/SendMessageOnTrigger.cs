using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// When the player enters, sends message to every receiver after sendTimeOnEnter seconds.
/// </summary>
public class SendMessageOnTrigger : MonoBehaviour
{
	public string message;
	public float sendTimeOnEnter;
	public List<GameObject> receivers = new List<GameObject>();

	void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Player")
			StartCoroutine(Send(sendTimeOnEnter));
	}

	/// <summary>
	/// CheckPointStopAnimation sends this when the player leaves a trigger whose collider it turned
	/// off, in place of the entry.
	/// </summary>
	void CheckPointTrigger()
	{
		StartCoroutine(Send(sendTimeOnEnter));
	}

	IEnumerator Send(float delay)
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < receivers.Count; i++)
		{
			if (receivers[i] != null)
				receivers[i].SendMessage(message);
		}
	}
}
