/*
 * Each call to KillBossDetectorGo lowers a shared counter that starts at three. Exactly at zero,
 * it calls home and sets the boss to Idle.
 */
using UnityEngine;

public class KillBossDetector : MonoBehaviour {

	[SerializeField]
	private GameObject homeTangleReference;

	[SerializeField]
	private DawnBossMovement bossMovementScript;

	/// <summary>
	/// Static, so every detector shares one count, and reloading the scene does not reset it while
	/// the application runs.
	/// </summary>
	public static int phaseTwoTanglesLeft = 3;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void KillBossDetectorGo(){


		--phaseTwoTanglesLeft;

		if(phaseTwoTanglesLeft == 0)
		{	
			homeTangleReference.SendMessage ("CallHome");
			bossMovementScript.ChangeState (DawnBossMovement.State.Idle);
		}
	}
}
