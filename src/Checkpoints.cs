/*
 * Restores level state for the saved checkpoint. On difficulty above 1 the object is removed;
 * otherwise a nonzero checkpoint selects its entry in checkPointInfo. After 0.05 seconds it
 * toggles the asset zones, sets every camera in otherCameras to the entry's orthographic size and
 * moves the player to the entry's transform.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CheckPointInfo
{
	public Transform checkPointTransform;
	public int[] activateZones;
	public bool deactivateZone0;
	public int cameraSize = 11;
}

public class Checkpoints : MonoBehaviour
{

	public CameraModifers cameraModifiers;
	public ObjectMessagesMultiple assetsActiveZones;
	public CheckPointInfo[] checkPointInfo;
	int cpNumber;


	void Start()
	{
		if( GameInfo.Instance.GameDifficulty > 1)
		{
			Destroy(this.gameObject);	
		}
			else if(GameInfo.Instance.CheckPointNumber != 0)
		{
			// Checkpoint numbers start at 1, so checkpoint 3 reads index 2.
			cpNumber = GameInfo.Instance.CheckPointNumber-1;
			StartCoroutine(MoveToCheckPoint() );
		}
	}

	IEnumerator MoveToCheckPoint()
	{
		yield return new WaitForSeconds(0.05f);
		if (checkPointInfo [cpNumber].deactivateZone0) {
			assetsActiveZones.DeactivateTheZone (0);
		} 
		for (int i = 0; i < checkPointInfo [cpNumber].activateZones.Length; i++) {
			assetsActiveZones.ActivateTheZone (checkPointInfo [cpNumber].activateZones [i]);
		}
		Camera[] cameras = cameraModifiers.otherCameras;
		for (int i = 0; i < cameras.Length; i++) {
			cameras[i].orthographicSize = checkPointInfo[cpNumber].cameraSize;
		}	
		Aaru.Instance.SetPostionAndRotation(checkPointInfo[cpNumber].checkPointTransform);
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}
	
}
