/*
 * When destroyed, sets its id slot in GameInfo's nail gun or sun pig flags to 1, which
 * DayBossCheckPoint reads as already destroyed.
 */
using UnityEngine;


public class DestroyNailGun : MonoBehaviour {

	enum type{
		nailgun, sunpig
	}
	

	[SerializeField]
	private type myType;

	public int id;
	
	private void OnDestroy(){
		if (myType == type.nailgun){
			GameInfo.Instance.DayBossNailGun [id] = 1;	
		}else{
			GameInfo.Instance.DayBossSunPig [id] = 1;		
		}
	}
}
