/*
 * Restores the day boss arena at a checkpoint and tracks the sun pig and nail gun flags kept in
 * GameInfo. Start clears the flags at indices 1 to 3 for each side that is not yet destroyed, and
 * always clears index 0. Each tangle override first runs its base call. It then shows the side's
 * objects whose flag is still 0 and destroys those already flagged. All three overrides also
 * remove the index-0 sun pig and nail gun once their flags are set. PerformForAllTangles counts
 * spells and final-tangle children down and enables the final tangle once all three sides are
 * gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayBossCheckPoint : BossCheckPoint
{
	//
	// Script
	//

	[SerializeField]
	private DayBossSpellController spellControllerScript;
	[SerializeField]
	private FinalTangle finalTangle;

	//
	// Objects
	//
	[SerializeField]
	private List<GameObject> geysirList = new List<GameObject>(); 
    [SerializeField]
	private List<GameObject> nailgunList = new List<GameObject>(); 
    [SerializeField]
    private List<GameObject> sunpigList = new List<GameObject>(); 


    //
    // Functions
    //

    void Start()
    {
        base.Start();

		// A side that is still standing gets its flags cleared, so TangleLeft or TangleRight will
		// reactivate its objects; a destroyed side keeps its flags.
		if (!leftDestroyed) {
			GameInfo.Instance.DayBossSunPig[1] = 0;
			GameInfo.Instance.DayBossSunPig[2] = 0;
			GameInfo.Instance.DayBossSunPig[3] = 0;
		}

		if (!rightDestroyed) {
			GameInfo.Instance.DayBossNailGun[1] = 0;
			GameInfo.Instance.DayBossNailGun[2] = 0;
			GameInfo.Instance.DayBossNailGun[3] = 0;
		}

		//reset to i = 0

		GameInfo.Instance.DayBossSunPig[0] = 0;
		GameInfo.Instance.DayBossNailGun[0] = 0;

    }

    protected override void TangleLeft()
    {
        base.TangleLeft();

		// Only indices 1 and 2 are handled here. A flag of 0 means the object is still alive, so
		// it is shown; any other value (DestroyNailGun writes 1) means it was destroyed earlier,
		// so the scene copy is removed.
		for (int i = 1; i < 3; i++) {
			if (GameInfo.Instance.DayBossSunPig [i] == 0){
				sunpigList [i].SetActive (true);
			}else{
				Destroy(sunpigList[i]);
			}			
		}

		// The null check avoids destroying the index-0 object again, because all three tangle
		// overrides repeat this step.
		if (GameInfo.Instance.DayBossSunPig [0] != 0 && sunpigList [0] != null) {
			Destroy(sunpigList [0]);
		}

		if (GameInfo.Instance.DayBossNailGun [0] != 0 && nailgunList [0] != null) {
			Destroy(nailgunList [0]);
		}
    }

    protected override void TangleMiddle()
    {
        base.TangleMiddle();

        for (int i = 0; i < geysirList.Count; i++)
        {
            geysirList[i].SetActive(true);
        }

		if (GameInfo.Instance.DayBossSunPig [0] != 0 && sunpigList [0] != null) {
			Destroy(sunpigList [0]);
		}

		if (GameInfo.Instance.DayBossNailGun [0] != 0 && nailgunList [0] != null) {
			Destroy(nailgunList [0]);
		}
    }

    protected override void TangleRight()
    {
        base.TangleRight();

		for (int i = 1; i < 3; i++) {
			if (GameInfo.Instance.DayBossNailGun [i] == 0){
				nailgunList [i].SetActive (true);
			}else{
				Destroy(nailgunList[i]);
			}			
		}

		if (GameInfo.Instance.DayBossSunPig [0] != 0 && sunpigList [0] != null) {
			Destroy(sunpigList [0]);
		}

		if (GameInfo.Instance.DayBossNailGun [0] != 0 && nailgunList [0] != null) {
			Destroy(nailgunList [0]);
		}
    }

    protected override void PerformForAllTangles()
    {
        // Each call removes one spell and one final-tangle child; EnableFinalTangle runs only when
        // left, middle and right are all destroyed.
        spellControllerScript.spellsLeft--;
		finalTangle.numberOfChilds--;

		if (leftDestroyed && middleDestroyed && rightDestroyed){
			spellControllerScript.EnableFinalTangle ();
		}

    }
}

[System.Serializable]
public class DayBossCheckpointProgression
{
    /// <summary>
    /// Four slots each, the same index range 0 to 3 that DayBossCheckPoint writes in GameInfo.
    /// </summary>
    int[] nailguns = new int[4];
    int[] sunpigs = new int[4];


    public int[] NailGun
    {
        get
        {
            return nailguns;
        }
        set
        {
            nailguns = value;
        }
    }

    public int[] Sunpig
    {
        get
        {
            return sunpigs;
        }
        set
        {
            sunpigs = value;
        }
    }
}
