using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Electric ball that steps backwards through holeCenterList each cycle unless fireOnce is set.
/// </summary>
[RequireComponent(typeof(RotateToObject))]
public class NightBossRepeatElectricBall : ElectricityBall
{
    private RotateToObject rotScript;
    [SerializeField]
    private bool fireOnce = false;
    [SerializeField]
    public List<Transform> holeCenterList = new List<Transform>();
    [SerializeField]
    public int targetIndex = 7;

	// Use this for initialization
    private void Awake() {
        base.Awake();
        rotScript = GetComponent<RotateToObject>();
	}

    /// <summary>
    /// Changes the Target with quite a delay
    /// </summary>
    /// <returns></returns>
    public IEnumerator ChangeTargetWithDelay() {
        // The wait lets the base cycle finish before the aim moves, so the ball does not turn
        // mid-shot.
        yield return new WaitForSeconds(0.18f);
        rotScript.otherThanPlayer = holeCenterList[targetIndex];
        yield return null;
    }

    /// <summary>
    /// Sets new target, starts lighting ball aniamtion and trun colider on again after a delay
    /// </summary>
    /// <param name="index"></param>
    public void ChangeTarget(int index) {
        // index must lie within holeCenterList; the collider comes back 0.1 s later through
        // TurnOnCollider.
        rotScript.otherThanPlayer = holeCenterList[index];
        animSprite.Play("LightningBall");
        StartCoroutine("TurnOnCollider");
    }

    /// <summary>
    /// Turns the colider on after a delay
    /// </summary>
    /// <returns></returns>
    private IEnumerator TurnOnCollider() {
        yield return new WaitForSeconds(0.1f);
        collider.enabled = true;
    }

    /// <summary>
    /// Used to start and stop coliders
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator StartStop() {
        StartCoroutine(base.StartStop());
        if(!fireOnce) {
            // Counts down with wrap-around: with 9 holes, 0 becomes -1 and then 8.
            targetIndex--;
            if(targetIndex == -1) {
                targetIndex = holeCenterList.Count - 1;
            }

            StartCoroutine("ChangeTargetWithDelay");
        }
        yield return null;
    }
}
