// Stand-in for the Steam client wrapper's Stats component: announces each achievement as it is set.
using ManagedSteam;
using UnityEngine;

public class Stats : MonoBehaviour
{
	int announced;

	void Start() { announced = Steam.StandInAchievements.Count; }

	void Update()
	{
		while (announced < Steam.StandInAchievements.Count)
			Debug.Log("Steam achievement unlocked: " + Steam.StandInAchievements[announced++]);
	}
}
