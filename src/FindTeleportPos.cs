/*
 * Keeps a static list of teleport points and a level centre from the inspector, and returns the
 * point whose x lies closest to the centre's x. Awake copies both to statics so GetBestPosition
 * can be called without an instance; it must run after Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class FindTeleportPos : MonoBehaviour 
{
	#region VARIABLES
	private static List<Transform> telePosL;
	[SerializeField]
	private List<Transform> telePosListFiller = new List<Transform>();
	[SerializeField]
	private Transform setCenterOfLevel;
	#endregion
	#region CLASS_VARIABLES
	private static Transform centerOfLevel; 
	#endregion
	#region METHODS
	void Awake ()
	{
		// The static ends up referring to the inspector list itself; nulling the instance field
		// afterwards leaves the static untouched.
		telePosL = new List<Transform>();
		telePosL = telePosListFiller;
		telePosListFiller = null;
		
		centerOfLevel = setCenterOfLevel;
		setCenterOfLevel = null;
	}

	/// <summary>
	/// Compares only x distances; on a tie the earlier point wins. With an empty list the final
	/// index 0 throws, and if every point is 99999 or more away, point 0 is returned.
	/// </summary>
	public static Vector3 GetBestPosition ()
	{
		int bestIndex = 0;	//The correct value doesn't matter
		float absoluteShortestDist = 99999;
		for(int i = 0; i < telePosL.Count; i++)
		{
			float dist = Mathf.Abs(centerOfLevel.position.x - telePosL[i].position.x);
			if(dist < absoluteShortestDist)
			{
				absoluteShortestDist = dist;
				bestIndex = i;
			}
		}
		
		return telePosL[bestIndex].position;
	}
	#endregion
}
