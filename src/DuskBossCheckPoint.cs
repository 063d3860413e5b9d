/*
 * Adds dusk-boss effects to the base checkpoint hooks for each tangle. Left starts its rotator,
 * moves the stick and swaps the bridge graphics. Middle re-enables the middle tangle. Right starts
 * its rotator and the boulder animation with looping audio. When right and left are both down but
 * the middle is not, phase one of the middle tangle is restarted after a short delay. Otherwise
 * each right call lowers the middle tangle's child count.
 */
using UnityEngine;
using System.Collections;

public class DuskBossCheckPoint : BossCheckPoint {

	[SerializeField]
	private RotateObject leftRotator;

	[SerializeField]
	private RotateObject rightRotator;

	[SerializeField]
	private GameObject boulder;

	[SerializeField]
	private Transform stick;

	[SerializeField]
	private DuskBigMiddleTangle middleTang;

	[SerializeField]
	private Renderer bridgeBGRenderer;

	[SerializeField]
	private GameObject SlimyBridgeG;

	private bool phaseOneRestarted = false;
	
	protected override void TangleLeft(){
		base.TangleLeft ();
		leftRotator.StartRotate ();
		stick.position = new Vector3 (-10.04284f, 10.04832f, -1.98f);
		bridgeBGRenderer.enabled = false;
		SlimyBridgeG.SetActive (true);
	}


	protected override void TangleMiddle(){
		base.TangleMiddle ();
		middleTang.CheckPointEnable ();
	}

	protected override void TangleRight(){
		base.TangleRight ();
		rightRotator.StartRotate ();
		boulder.animation.Play ();
		AudioController.Play ("duskBoulderLoop",boulder.transform);

		// rightDestroyed, leftDestroyed and middleDestroyed are inherited flags. Once
		// phaseOneRestarted is set, later right calls leave numberOfChilds unchanged.
		if (rightDestroyed && leftDestroyed && !middleDestroyed) {

			BothDestroyed();


		}
		else if(!phaseOneRestarted)
			middleTang.numberOfChilds--;

	}

	private void BothDestroyed(){

		StartCoroutine ("WaitABit");

	}

	private IEnumerator WaitABit(){

		// The 0.01 s wait puts PhaseOne and the count reset at least one frame after this hook.
		yield return new WaitForSeconds (0.01f);
		middleTang.PhaseOne();
		// PhaseOne already sets the count to three; setting it again here keeps it at three after
		// the call.
		middleTang.numberOfChilds = 3;
		phaseOneRestarted = true;
	}

	protected override void PerformForAllTangles(){
		

	}

	void OnDisable(){

		StopAllCoroutines ();
	}
}
