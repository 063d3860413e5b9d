/*
 * Holds a public id and an inspector-chosen kind, nailgun or sunpig, and branches on that kind
 * when the object is destroyed.
 */
using UnityEngine;

public class DestroyDayBossEnemy : MonoBehaviour {
#region Enums
	public int id = 0;
	
	enum type
	{
        nailgun = 0,
        sunpig = 1,
	}

	[SerializeField]
	private type myType;


	#endregion
	
	void OnDestroy(){

		if (myType == type.nailgun) {
        }


        else if(myType == type.sunpig)
		{
		}

	}
}
