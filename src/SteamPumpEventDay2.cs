/*
 * While the player is inside the trigger, the button and both swing doors crossfade into their
 * opening animation at forward speed; leaving plays the same animation in reverse. Each direction
 * passes how far the door animation has got to AudioController.Play, so the sound follows a door
 * that was already partly open or closed. It also fades out the other direction's sound over
 * FADEOUTTIME.
 */
using UnityEngine;

public class SteamPumpEventDay2 : MonoBehaviour {
	private const float FADEOUTTIME = 0.4f;
	public GameObject steamButton;
	
	public GameObject leftSwingDoor;
	public GameObject rightSwingDoor;

	void OnTriggerEnter (Collider hit) 
	{		
		if (hit.gameObject.tag == "Player") {
			Aaru.Instance.ScreenShake(1f, 0.1f , 0.05f);
			
			steamButton.animation ["SteamPumpEvent_Button_Day2_anim"].speed = 1;
			steamButton.animation.CrossFade("SteamPumpEvent_Button_Day2_anim", 0.2f);

			leftSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].speed = 1;
			leftSwingDoor.animation.CrossFade("SteamPumpEvent_SwingDoor_Day2_anim", 0.2f);

			rightSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].speed = 1;
			rightSwingDoor.animation.CrossFade("SteamPumpEvent_SwingDoor_Day2_anim", 0.2f);

			// Read right after CrossFade, this is where the door already is, so re-entering during
			// a close starts the open sound from that point.
			float timeToPlay = leftSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].time;

			AudioController.Play ("steampumpOpen", 1, 0, timeToPlay);
			AudioController.Stop ("steampumpClose", FADEOUTTIME);
		}
	}

	void OnTriggerExit (Collider hit) 
	{		
		if (hit.gameObject.tag == "Player") {
			Aaru.Instance.StopScreenShake(0.1f);
			steamButton.animation ["SteamPumpEvent_Button_Day2_anim"].speed = -1;
			// A clip that is not playing has its time moved to the end, so the reverse run starts
			// from fully open.
			if( !steamButton.animation.IsPlaying ("SteamPumpEvent_Button_Day2_anim"))
				steamButton.animation ["SteamPumpEvent_Button_Day2_anim"].time = steamButton.animation ["SteamPumpEvent_Button_Day2_anim"].length;
			steamButton.animation.CrossFade("SteamPumpEvent_Button_Day2_anim", 0.2f);

			leftSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].speed = -1;
			if( !leftSwingDoor.animation.IsPlaying ("SteamPumpEvent_SwingDoor_Day2_anim"))
				leftSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].time = leftSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].length;

			leftSwingDoor.animation.CrossFade("SteamPumpEvent_SwingDoor_Day2_anim", 0.2f);


			rightSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].speed = -1;
			if( !rightSwingDoor.animation.IsPlaying ("SteamPumpEvent_SwingDoor_Day2_anim"))
				rightSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].time = rightSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].length;

			rightSwingDoor.animation.CrossFade("SteamPumpEvent_SwingDoor_Day2_anim", 0.2f);

			// Progress of the close is length minus current time; for example, a length of 2 and a
			// time of 1.5 give 0.5, so a fully open door gives 0.
			float timeToPlay = leftSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].length - leftSwingDoor.animation ["SteamPumpEvent_SwingDoor_Day2_anim"].time;

			AudioController.Play ("steampumpClose", 1, 0, timeToPlay);
			AudioController.Stop ("steampumpOpen", FADEOUTTIME);
		}
	}
}
