/*
 * Restores the night boss fight when a checkpoint loads. It first replays the small-tangle
 * destruction recorded on a NightBossSmallChecker object, creating that object from a prefab if
 * none is found. It then reads the checkpoint number to remove the big tangles already beaten and
 * to set the spell controller's remaining count. The Tangle overrides defer to the base class.
 */
using UnityEngine;

public class NightBossCheckPoint : BossCheckPoint {

    [SerializeField]
    private FinalTangle finalTangle = null;
    [SerializeField]
    private NightBossSpellController spellController = null;
    [SerializeField]
    private GameObject smallCheckerPrefab = null;

    private NightBossSmallChecker smallChecker = null;

    /// <summary>
    /// TanglesLeft
    /// </summary>
    protected override void TangleLeft() {
        base.TangleLeft();
    }

    /// <summary>
    /// TanglesMiddle
    /// </summary>
    protected override void TangleMiddle() {
        base.TangleMiddle();
    }

    /// <summary>
    /// TanglesRight
    /// </summary>
    protected override void TangleRight() {
        base.TangleRight();
    }

    /// <summary>
    /// For Left, right, middle
    /// </summary>
    protected override void PerformForAllTangles() {
        // Decrements the final tangle's child counter, which Tangle.DestroyTangle compares with 0
        // before switching a FinalTangle parent on.
        finalTangle.numberOfChilds--;
    }

    /// <summary>
    /// Used to get the checkPoint
    /// </summary>
    protected override void GetCheckPoint() {

        // GameObject.Find returns only an active object with this exact name, and the spell
        // controller looks it up by the same name.
        GameObject checkerObject = GameObject.Find("NightBossSmallChecker");
        if(checkerObject != null) {
            smallChecker = checkerObject.GetComponent<NightBossSmallChecker>();

            // The checker's flags are set by NightBossSpellController when a side's small tangles
            // reach zero, so this replays that progress.
            if(smallChecker.leftDestroyed) {
                TanglesLeftDestroyList[2].SetActive(true);
                DestroyAllInList(ref TanglesLeftDestroyList, 3);
            }
            if(smallChecker.rightDestroyed) {
                TanglesRightDestroyList[2].SetActive(true);
                DestroyAllInList(ref TanglesRightDestroyList, 3);
            }
            if(smallChecker.middleDestroyed) {
                TanglesMiddleDestroyList[2].SetActive(true);
                DestroyAllInList(ref TanglesMiddleDestroyList, 3);
            }
        } else {
            // The new object is renamed so later Find calls, here and in the spell controller,
            // match it without the (Clone) suffix that Instantiate adds.
            checkerObject = (GameObject)Instantiate(smallCheckerPrefab);
            checkerObject.name = "NightBossSmallChecker";
        }


        // Checkpoint numbers encode which big tangles are gone: 1 left, 2 middle, 3 right, 4 left
        // and middle, 5 left and right, 6 middle and right, 7 all. tanglesLeft is set to three
        // minus that count (case 5 gives 1), and TangleCheck destroys the boss objects only at 0.
        // Any other value, including 0 and the 99 the spell controller writes, restores no big
        // tangle.
        switch(GameInfo.Instance.CheckPointNumber) {
            case 1:
                DestroyTangle(0);
                TangleLeft();
                spellController.tanglesLeft = 2;
                spellController.TangleCheck();
                break;
            case 2:
                DestroyTangle(1);
                TangleMiddle();
                spellController.tanglesLeft = 2;
                spellController.TangleCheck();
                break;
            case 3:
                DestroyTangle(2);
                TangleRight();
                spellController.tanglesLeft = 2;
                spellController.TangleCheck();
                break;
            case 4:
                DestroyTangle(0);
                DestroyTangle(1);
                TangleLeft();
                TangleMiddle();
                spellController.tanglesLeft = 1;
                spellController.TangleCheck();
                break;
            case 5:
                DestroyTangle(0);
                DestroyTangle(2);
                TangleLeft();
                TangleRight();
                spellController.tanglesLeft = 1;
                spellController.TangleCheck();
                break;
            case 6:
                DestroyTangle(1);
                DestroyTangle(2);
                TangleMiddle();
                TangleRight();
                spellController.tanglesLeft = 1;
                spellController.TangleCheck();
                break;
            case 7:
                DestroyTangle(0);
                DestroyTangle(1);
                DestroyTangle(2);
                TangleLeft();
                TangleMiddle();
                TangleRight();
                spellController.tanglesLeft = 0;
                spellController.TangleCheck();

                if(finalTangle != null) {
                    finalTangle.gameObject.SetActive(true);
                }
                break;
            default:
                break;
        }
    }
}
