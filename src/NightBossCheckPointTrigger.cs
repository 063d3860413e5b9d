/*
 * Hands big-tangle destruction to the checkpoint when the player enters this trigger, and shows
 * the rotating electricity ball only while the player is inside. Each side's destroyed flag is
 * forwarded once, guarded by its hasSent flag. Once all three flags are set, the listed guns are
 * destroyed on entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class NightBossCheckPointTrigger : MonoBehaviour {
    [SerializeField]
    private NightBossCheckPoint checkPointScript = null;
    [SerializeField]
    private GameObject RotatingElectricityBall = null;
    [SerializeField]
    private List<GameObject> gunsToDisable = new List<GameObject>();

    private bool hasSentLeft = false;
    private bool hasSentMiddle = false;
    private bool hasSentRight = false;
    private bool leftDestroyed = false;
    private bool middleDestroyed = false;
    private bool rightDestroyed = false;

    /// <summary>
    /// These are private and not called within this class, so the flags change only if something
    /// invokes them by name, as Unity's SendMessage can.
    /// </summary>
    private void LeftDestroyed() {
        leftDestroyed = true;
    }
    private void MiddleDestroyed() {
        middleDestroyed = true;
    }
    private void RightDestroyed() {
        rightDestroyed = true;
    }

    /// <summary>
    /// When Aaru leaves me!
    /// </summary>
    /// <param name="hit"></param>
    private void OnTriggerExit(Collider hit) {
        if(hit.tag == "Player" && RotatingElectricityBall != null) {
            RotatingElectricityBall.SetActive(false);
        }
    }

    /// <summary>
    /// When Aaru enters me!
    /// </summary>
    /// <param name="hit"></param>
    private void OnTriggerEnter(Collider hit) {
        if(hit.tag == "Player") {
            if(RotatingElectricityBall != null) {
                RotatingElectricityBall.SetActive(true);
            }
            
            // Forwarding waits until the player walks in, so a side marked destroyed is applied to
            // the checkpoint only on the next entry.
            if(leftDestroyed && !hasSentLeft) {
                checkPointScript.DestroyTangle(0);
                hasSentLeft = true;
            }
            if(middleDestroyed && !hasSentMiddle) {
                checkPointScript.DestroyTangle(1);
                hasSentMiddle = true;
            }
            if(rightDestroyed && !hasSentRight) {
                checkPointScript.DestroyTangle(2);
                hasSentRight = true;
            }

            if(rightDestroyed && leftDestroyed && middleDestroyed) {
                for(int i = 0; i < gunsToDisable.Count; i++) {
                    Destroy(gunsToDisable[i]);
                }
            }
        }
    }

}
