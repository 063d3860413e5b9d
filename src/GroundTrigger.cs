/*
 * When a Player-tagged collider enters, exits, or both, depending on the flags, sets
 * Aaru.Instance.Grounded to groundAaru.
 */
using UnityEngine;

public class GroundTrigger : MonoBehaviour 
{
	public bool groundAaru = true;
	public bool onEnter = true;
	public bool onExit = false;

	
	void OnTriggerEnter( Collider hit )
    {
        if(hit.gameObject.tag == "Player" && onEnter)
		{
			Aaru.Instance.Grounded = groundAaru;
		}
    }
	
	void OnTriggerExit( Collider hit )
    {
        if(hit.gameObject.tag == "Player" && onExit)
		{
			Aaru.Instance.Grounded = groundAaru;
		}
    }
}
