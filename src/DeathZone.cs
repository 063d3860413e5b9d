/*
 * A trigger that sends Death to the player, or Burn with 1 in a burning zone, and sends StopDamage
 * when they leave a burning zone; with killPlayer false, both are skipped. With destroyBullet set,
 * bullets play a sound and get DestroyBullet.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour {
	public ZoneType zoneType;
	public bool destroyBullet;
	public bool killPlayer = true;

	public enum ZoneType	{
		Normal		,
		Burning
	}

	void OnTriggerEnter (Collider hit)
	{		
		if(hit.gameObject.tag == "Player" && killPlayer)
		{
			switch (zoneType) {
			case ZoneType.Normal:
				hit.gameObject.SendMessage("Death");
				break;
			case ZoneType.Burning:
				hit.gameObject.SendMessage("Burn", 1);
				break;
			}
		}

		if(hit.gameObject.tag == "Bullet" && destroyBullet)
		{
			AudioController.Play( "bulletDeath" );
			if( hit.gameObject != null )
			{
				hit.gameObject.SendMessage( "DestroyBullet", SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	void OnTriggerExit (Collider hit)
	{
		if(hit.gameObject.tag == "Player" && killPlayer)
		{
			switch (zoneType) {
			case ZoneType.Normal:
				break;
			case ZoneType.Burning:
				hit.gameObject.SendMessage("StopDamage");
				break;
			}
		}
	}

}
