/*
 * Teleports the player in once the listed foreground renderers show real textures. A CheckEminem
 * message starts CheckIfLoaded, which polls until no first material still uses the texture named
 * Transparent_Frame_01, then messages sendMessageTo, which is this object by default. That message
 * starts the coroutine named by enableRoutine. EnableRoutineOne moves the camera, plays the appear
 * effect and sound, restores Aaru's input, tag and fade, and makes Aaru killable half a second
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EminemTeleportWait : MonoBehaviour 
{
	[SerializeField] GameObject sendMessageTo;
	[SerializeField] Transform teleportPosition;
	[SerializeField] List<MeshRenderer> rendererFGList = new List<MeshRenderer>();
	string messageToSend;
	/// <summary>
	/// Must name a coroutine method on this component, because StartCoroutine looks it up by
	/// string.
	/// </summary>
	[SerializeField] string enableRoutine = "EnableRoutineOne";
	
	void Awake () 
	{
		messageToSend = "FinishedLoadingTeleport";
		if(sendMessageTo == null)
		{
			sendMessageTo = this.gameObject;
		}
	}

	void CheckEminem()
	{
		StartCoroutine("CheckIfLoaded");
	}
	
	public IEnumerator CheckIfLoaded()
	{
		int counter = 0;
		while(true)
		{
			bool anyNotLoaded = false;
			counter++;
			for(int i = 0; i < rendererFGList.Count; i++)
			{
				if(rendererFGList[i].materials[0].mainTexture.name == "Transparent_Frame_01")
				{
					anyNotLoaded = true;
				}
			}
			// counter passes 67 on the 68th check, after about 67 × 0.03 ≈ 2 seconds, so the
			// message is sent even if a texture never loads.
			if(!anyNotLoaded || counter > 67)
				break;
			yield return new WaitForSeconds(0.03f);
		}

		sendMessageTo.SendMessage(messageToSend);	
	}
	
	void FinishedLoadingTeleport()
	{
		StartCoroutine(enableRoutine);
	}
	
	IEnumerator EnableRoutineOne()
	{
		//Move the camera to the teleport position
		Camera.main.transform.position = new Vector3(teleportPosition.position.x, teleportPosition.position.y, Camera.main.transform.position.z);
		
		yield return new WaitForSeconds (0.56f);
		
		//Add the teleporting aaru game object
		Aaru.Instance.SendMessage ("DoTeleportEffectAaruAppear");
		
		AudioController.Play("playerTeleport");
		
		yield return new WaitForSeconds (0.06f);
		
		Aaru.Instance.EnableEverything (true);
		
		Aaru.Instance.TurnOnAllInput ();
		
		Aaru.Instance.HasLandedAfterCharge = true;
		
		Aaru.Instance.StopAaru (false);
		
		Aaru.Instance.gameObject.tag = ("Player");
		
		Aaru.Instance.FullscreenBlackFade(false);
		
		yield return new WaitForSeconds(0.5f);
		Aaru.Instance.gameObject.SendMessage("Killable");
	}
	
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
}
