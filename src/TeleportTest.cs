using UnityEngine;

/// <summary>
/// Looks up the animated sprite on this object once, at startup.
/// </summary>
public class TeleportTest : MonoBehaviour {
   private tk2dAnimatedSprite myAnim; 

	// Use this for initialization
	void Start () {
        myAnim = GetComponent<tk2dAnimatedSprite>();	
	}
}
