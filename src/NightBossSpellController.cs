/*
 * Runs the night boss spells and tracks small and big tangle progress. When a side's small-tangle
 * count reaches 0, the result is stored on the NightBossSmallChecker object, the screen shakes, a
 * middle small tangle is switched on and that side's indicator shows for indicatorStayTime
 * seconds. The spells spawn a queued kama bunny, play a fullscreen effect, or fire three electric
 * balls at holes around the player. The Teleport methods remove a block and move the player. Big
 * tangle events lower tanglesLeft, and TangleCheck destroys objectsToKill once it drops below 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NightBossSpellController : BossSpellController
{
    [SerializeField]
    private GameObject leftBlockCube = null;
    [SerializeField]
    private GameObject middleBlockCube = null;
    [SerializeField]
    private GameObject rightBlockCube = null;
    [SerializeField]
    private GameObject leftIndicator = null;
    [SerializeField]
    private GameObject middleIndicator = null;
    [SerializeField]
    private GameObject rightIndicator = null;
    [SerializeField]
    private Transform[] teleportToPos = new Transform[3];
    [SerializeField]
    private GameObject[] middleSmallTangles = new GameObject[3];

    private NightBossSmallChecker smallChecker = null;

    /// <summary>
    /// Counts of small tangles per side. Each reaches 0 on the second destroy call and triggers
    /// that side's completion once; further calls drive it negative and do not retrigger.
    /// </summary>
    private int leftTanglesLeft = 2;
    private int middleTanglesLeft = 2;
    private int rightTanglesLeft = 2;
    /// <summary>
    /// Remaining big tangles. NightBossCheckPoint overwrites it when restoring, and each
    /// Start*Event lowers it by one.
    /// </summary>
    public int tanglesLeft = 3;

    [SerializeField]
    private float indicatorStayTime = 4f;
    [SerializeField]
    private List<GameObject> electricBallsList = new List<GameObject>();
    [SerializeField]
    private Queue<GameObject> kamaBunnies = new Queue<GameObject>();
    [SerializeField]
    private List<Transform> holeCentersList = new List<Transform>();
    [SerializeField]
    private List<GameObject> objectsToKill = new List<GameObject>();
    /// <summary>
    /// Used to insert all kamabunnies to queue
    /// </summary>
    private void Awake() {
        // Every direct child of KamaBunnies is queued in hierarchy order, which sets the order in
        // which LeftSpell activates them.
        foreach(Transform tempTrans in transform.FindChild("KamaBunnies")) {
            kamaBunnies.Enqueue(tempTrans.gameObject);
        }
    }

    /// <summary>
    /// Left small tangle destroyed
    /// </summary>
    public void LeftSmallDestroyed() {
        leftTanglesLeft--;
        if(leftTanglesLeft == 0) {
            if(smallChecker == null) {
                // Found by the name NightBossCheckPoint gives the object, then cached for later
                // calls.
                smallChecker = GameObject.Find("NightBossSmallChecker").GetComponent<NightBossSmallChecker>();
            }
            
            smallChecker.leftDestroyed = true;
            // With no checkpoint yet, 99 records progress. NightBossCheckPoint has no case for it,
            // so only the small-tangle flags are replayed there.
            if(GameInfo.Instance.CheckPointNumber == 0) {
                GameInfo.Instance.CheckPointNumber = 99;
            }

            Aaru.Instance.ScreenShake(1.0f, 0.5f, 0.05f);
            middleSmallTangles[0].SetActive(true);
            StartCoroutine("LeftIndicator");
        }
    }

    /// <summary>
    /// UsedByTheLeftTangle
    /// </summary>
    public void LeftSpell() {
        // Each call takes the next bunny off the queue for good; once the queue is empty, Dequeue
        // throws InvalidOperationException.
        kamaBunnies.Dequeue().SetActive(true);
    }

    private IEnumerator LeftIndicator() {
        leftIndicator.SetActive(true);
        yield return new WaitForSeconds(indicatorStayTime);
        leftIndicator.SetActive(false);
    }
    private IEnumerator MiddleIndicator() {
        middleIndicator.SetActive(true);
        yield return new WaitForSeconds(indicatorStayTime);
        middleIndicator.SetActive(false);
    }
    private IEnumerator RightIndicator() {
        rightIndicator.SetActive(true);
        yield return new WaitForSeconds(indicatorStayTime);
        rightIndicator.SetActive(false);
    }

    /// <summary>
    /// Middle small tangle destroyed
    /// </summary>
    public void MiddleSmallDestroyed() {
        middleTanglesLeft--;
        if(middleTanglesLeft == 0) {
            if(smallChecker == null) {
                smallChecker = GameObject.Find("NightBossSmallChecker").GetComponent<NightBossSmallChecker>();
            }
            smallChecker.middleDestroyed = true;
            if(GameInfo.Instance.CheckPointNumber == 0) {
                GameInfo.Instance.CheckPointNumber = 99;
            }

            Aaru.Instance.ScreenShake(1.0f, 0.5f, 0.05f);
            middleSmallTangles[1].SetActive(true);
            StartCoroutine("MiddleIndicator");
        }
    }
    /// <summary>
    /// Plays a fullscreen effect
    /// </summary>
    public void MiddleSpell() {
        Aaru.Instance.FullscreenEffect(3);
    }

    /// <summary>
    /// Block is destroyed, teleport to its point
    /// 0 means small left
    /// 1 means small middle
    /// 2 means small Right
    /// </summary>
    public void TeleportLeft() {
        Destroy(leftBlockCube);
        // The coroutine is started by name, which allows passing one argument, the target
        // transform.
        StartCoroutine("DoTeleport", teleportToPos[0]);
    }
    public void TeleportTop() {
        Destroy(middleBlockCube);
        StartCoroutine("DoTeleport", teleportToPos[1]);
    }
    public void TeleportRight() {
        Destroy(rightBlockCube);
        StartCoroutine("DoTeleport", teleportToPos[2]);
    }

    

    /// <summary>
    /// Used for Teleporting
    /// </summary>
    /// <param name="teleSpot"></param>
    private IEnumerator DoTeleport(Transform teleSpot) {
        // After a 0.1 second wait the player is stopped, moved, kept stopped for two frames and
        // then released.
        yield return new WaitForSeconds(0.1f);
        Aaru.Instance.StopAaru(true);
        Aaru.Instance.SetPostionAndRotation(teleSpot);
        yield return null;
        yield return null;
        Aaru.Instance.StopAaru(false);
    }

    /// <summary>
    /// Right tangle small destroyed
    /// </summary>
    public void RightSmallDestroyed() {
        rightTanglesLeft--;
        if(rightTanglesLeft == 0) {
            if(smallChecker == null) {
                smallChecker = GameObject.Find("NightBossSmallChecker").GetComponent<NightBossSmallChecker>();
            }
            smallChecker.rightDestroyed = true;
            if(GameInfo.Instance.CheckPointNumber == 0) {
                GameInfo.Instance.CheckPointNumber = 99;
            }

            Aaru.Instance.ScreenShake(1.0f, 0.5f, 0.05f);
            middleSmallTangles[2].SetActive(true);
            StartCoroutine("RightIndicator");
        }
    }

    /// <summary>
    /// Fires the electric balls
    /// </summary>
    public void RightSpell() {
        StartCoroutine("RightSmallDestroyedCoroutine");
    }

    /// <summary>
    /// Causes a delay for the balls
    /// </summary>
    /// <returns></returns>
    private IEnumerator RightSmallDestroyedCoroutine() {
        // Waits one frame before reading positions.
        yield return 0;
        int holeCenterCount = holeCentersList.Count;

        int closestHoleIndex = 0; ;
        float closestDistance = 9999; ;
        // The player's position is put on the holes' depth, so only x and y decide the distance.
        Vector3 aaruPos = new Vector3(Aaru.Instance.transform.position.x, Aaru.Instance.transform.position.y, holeCentersList[0].position.z);

        for(int i = 0; i < holeCenterCount; i++) {
            float tempDistance = Vector3.Distance(aaruPos, holeCentersList[i].position);
            if(tempDistance < closestDistance) {
                closestDistance = tempDistance;
                closestHoleIndex = i;
            }
        }

 
        // The middle ball aims two holes below the closest one, and the outer balls aim at its
        // neighbours, with indices wrapping on a ring from 0 to 8. Example: closest 1 gives 8 for
        // the middle, with 7 and 0; closest 0 gives 7, with 6 and 8; closest 5 gives 3, with 2 and
        // 4.
        int[] targetHoles = new int[3];
        targetHoles[1] = closestHoleIndex;
        targetHoles[1] -= 2;
        if(targetHoles[1] == -1) {
            targetHoles[1] = 8;
        } else if(targetHoles[1] == -2) {
            targetHoles[1] = 7;
        }

        if(targetHoles[1] == 0) {
            targetHoles[0] = 8;
        } else {
            targetHoles[0] = targetHoles[1] - 1;
        }

        if(targetHoles[1] == 8) {
            targetHoles[2] = 0;
        } else {
            targetHoles[2] = targetHoles[1] + 1;
        }

        // Ball i receives targetHoles[i], so electricBallsList needs at least three balls, each
        // with a NightBossRepeatElectricBall component.
        for(int i = 0; i < 3; i++) {
            electricBallsList[i].SetActive(true);
            electricBallsList[i].GetComponent<NightBossRepeatElectricBall>().ChangeTarget(targetHoles[i]);
        }

        StartCoroutine("DisableBalls");
    }

    /// <summary>
    /// Disables the Balls after some time
    /// </summary>
    /// <returns></returns>
    private IEnumerator DisableBalls() {
        yield return new WaitForSeconds(2.5f);
        for(int i = 0; i < 3; i++) {
            electricBallsList[i].SetActive(false);
        }
    }

    public override void StartLeftEvent() {
        tanglesLeft--;
        TangleCheck();
    }

    public override void StartMiddleEvent() {
        tanglesLeft--;
        TangleCheck();
    }

    public override void StartRightEvent() {
        tanglesLeft--;
        TangleCheck();
    }

    /// <summary>
    /// Kills the Night Boss
    /// </summary>
    public void TangleCheck() {
        // Every big tangle event and every checkpoint restore ends here. At 0 or below, every
        // object in objectsToKill is destroyed.
        if(tanglesLeft < 1) {
            for(int i = 0; i < objectsToKill.Count; i++) {
                Destroy(objectsToKill[i]);
            }
        }
    }

    /// <summary>
    /// Make sure we stop coroutines
    /// </summary>
    private void OnDisable() {
        // Ends pending indicator, teleport and ball timers, so none of them run after the
        // controller is disabled.
        StopAllCoroutines();
    }
}
