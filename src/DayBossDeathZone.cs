/*
 * A player entering dies in a Normal zone, or is sent BurnDayBossSunrayRotation with 1 in a
 * Burning zone and with -1 on leaving any non-Normal zone, so entries and exits pair up; bullets
 * are destroyed.
 */
using UnityEngine;

public class DayBossDeathZone : DeathZone
{
	
	void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player" && killPlayer){
			switch(zoneType){
			case ZoneType.Normal:
				hit.gameObject.SendMessage ("Death");
				break;
			case ZoneType.Burning:
				hit.gameObject.SendMessage ("BurnDayBossSunrayRotation", 1);
				break;
			}
			
		}
		
		if (hit.gameObject.tag == "Bullet" && destroyBullet){
			hit.gameObject.SendMessage ("DestroyBullet");
		}
	}
	
	void OnTriggerExit(Collider hit)
	{
		if (hit.gameObject.tag == "Player" && killPlayer){
			if (zoneType != ZoneType.Normal){
				hit.gameObject.SendMessage ("BurnDayBossSunrayRotation", -1);
			}
		}
	}

}
