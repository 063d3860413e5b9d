using UnityEngine;

/// <summary>
/// Debug keys that send DestroyTangle to chosen tangles, switching to the phase two set after three
/// hits.
/// </summary>
public class TestingScript : MonoBehaviour {

	
	public GameObject[] tanglesPhase1;
	public GameObject[] tanglesPhase2;

	private int tangleId;
	
	void Start() {
		print ("Testing script is on gameobject " + gameObject.name);
	}
	
	
	private int counter;
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown (KeyCode.T) || Input.GetKeyDown (KeyCode.JoystickButton6)){
			// counter is to destroy more tendrils after final hit
			if(counter >= 3){
				tangleId = 0;
				if(tanglesPhase2[tangleId] != null)
				{
					tanglesPhase2[tangleId].SendMessage ("DestroyTangle");
					counter++;
				}
				
			}else{
				// T always targets tangle 0, whatever tangleId an earlier key left.
				if(tanglesPhase1[0] != null)
				{
					tangleId = 0;
					if(tanglesPhase1[tangleId] != null)
					{
						tanglesPhase1[tangleId].SendMessage ("DestroyTangle");
						counter++;
					}
				}
			}			
		}
		// JoystickButton6 matches all four key checks, so one press can fire several branches in
		// the same frame.
		if(Input.GetKeyDown (KeyCode.Y) || Input.GetKeyDown (KeyCode.JoystickButton6)){
			if(counter >= 3){
				tangleId = 2;
				if(tanglesPhase2[tangleId] != null)
				{
					tanglesPhase2[tangleId].SendMessage ("DestroyTangle");
					counter++;
				}
			}else{
				tangleId = 2;
				if(tanglesPhase1[tangleId] != null)
				{
					tanglesPhase1[tangleId].SendMessage ("DestroyTangle");
					counter++;
				}
			}
		}
		if(Input.GetKeyDown (KeyCode.U) || Input.GetKeyDown (KeyCode.JoystickButton6)){
			if(counter >= 3){
				tangleId = 4;
				if(tanglesPhase2[tangleId] != null)
				{
					tanglesPhase2[tangleId].SendMessage ("DestroyTangle");
					counter++;
				}
			}else{
				tangleId = 4;
				if(tanglesPhase1[tangleId] != null)
				{
					tanglesPhase1[tangleId].SendMessage ("DestroyTangle");
					counter++;
				}
			}
		}
		
		// does second destroytangle, if the tangle fillProgress == 0 there should be a warning that it
		// doesn't have enough destroytangle calls
		// might be hard to truly make easy because we have to wait for the tangle's magnets to charge first
		if(Input.GetKeyDown (KeyCode.B) || Input.GetKeyDown (KeyCode.JoystickButton6)){
			// B targets the tangle after the last one chosen, so with tangleId 4 it needs an array
			// of at least six entries.
			if(counter >= 4){
				
				if(tanglesPhase2[tangleId+1] != null)
				{
					tanglesPhase2[tangleId+1].SendMessage ("DestroyTangle", SendMessageOptions.DontRequireReceiver);
				}
			}else{		
				if(tanglesPhase1[tangleId+1] != null)
				{
					tanglesPhase1[tangleId+1].SendMessage ("DestroyTangle", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

}
