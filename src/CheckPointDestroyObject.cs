/*
 * Removes its object at load once the saved checkpoint reaches checkPointNum, unless checkPointNum
 * is 0.
 */
using UnityEngine;

public class CheckPointDestroyObject : MonoBehaviour
{
	public int checkPointNum;

	void Awake() {
		if( GameInfo.Instance.CheckPointNumber >= checkPointNum && checkPointNum != 0 )
			Destroy( gameObject );

	}


}
