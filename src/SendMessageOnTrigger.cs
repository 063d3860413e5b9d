using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// When the player enters, sends message with enterValue to every receiver after sendTimeOnEnter
/// seconds; when the player leaves, sends exitMessage (if set) with exitValue after sendTimeOnExit,
/// e.g. a HOJ's PlayerInside 1 and 0, a plant's Attack with its zone's number, or a tentacle's
/// PlayerEnter and PlayerExit (receivers without a parameter get the call alone).
/// </summary>
public class SendMessageOnTrigger : MonoBehaviour
{
	public string message;
	public float sendTimeOnEnter;
	public int enterValue;
	public string exitMessage;
	public float sendTimeOnExit;
	public int exitValue;
	public List<GameObject> receivers = new List<GameObject>();

	void OnTriggerEnter(Collider hit)
	{
		if (hit.tag == "Player")
			StartCoroutine(Send(message, enterValue, sendTimeOnEnter));
	}

	void OnTriggerExit(Collider hit)
	{
		if (hit.tag == "Player" && !string.IsNullOrEmpty(exitMessage))
			StartCoroutine(Send(exitMessage, exitValue, sendTimeOnExit));
	}

	/// <summary>
	/// CheckPointStopAnimation sends this when the player leaves a trigger whose collider it turned
	/// off, in place of the entry.
	/// </summary>
	void CheckPointTrigger()
	{
		StartCoroutine(Send(message, enterValue, sendTimeOnEnter));
	}

	IEnumerator Send(string sent, int value, float delay)
	{
		yield return new WaitForSeconds(delay);
		for (int i = 0; i < receivers.Count; i++)
		{
			if (receivers[i] != null)
				receivers[i].SendMessage(sent, value);
		}
	}
}
