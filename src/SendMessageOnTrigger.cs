using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// When the player enters, sends message to every receiver after sendTimeOnEnter seconds; when
/// the player leaves, sends exitMessage (if set) after sendTimeOnExit, e.g. a tentacle's
/// PlayerEnter and PlayerExit.
/// </summary>
public class SendMessageOnTrigger : MonoBehaviour
{
	public string message;
	public float sendTimeOnEnter;
	public string exitMessage;
	public float sendTimeOnExit;
	public List<GameObject> receivers = new List<GameObject>();

	void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Player")
			StartCoroutine(Send(message, sendTimeOnEnter));
	}

	void OnTriggerExit(Collider hit)
	{
		if (hit.tag == "Player" && !string.IsNullOrEmpty(exitMessage))
			StartCoroutine(Send(exitMessage, sendTimeOnExit));
	}

	/// <summary>
	/// CheckPointStopAnimation sends this when the player leaves a trigger whose collider it turned
	/// off, in place of the entry.
	/// </summary>
	void CheckPointTrigger()
	{
		StartCoroutine(Send(message, sendTimeOnEnter));
	}

	IEnumerator Send(string sent, float delay)
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < receivers.Count; i++)
		{
			if (receivers[i] != null)
				receivers[i].SendMessage(sent);
		}
	}
}
