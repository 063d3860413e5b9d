/*
 * Tangle variant that, once destroyed, plays both tangle animations and activates a chosen object.
 * When marked as the dusk middle tangle, it also shakes the screen 0.8 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ActivateObjectSmallTangle : Tangle {

	[SerializeField]
	private GameObject objectToEnable;
	[SerializeField]
	private bool isDuskMiddle;
	
	protected override void DestroyTangle () {
		base.DestroyTangle ();
		tangle1.Play("Tangle");
		tangle2.Play("Tangle");
		objectToEnable.SetActive(true);
		if (isDuskMiddle) {
			StartCoroutine("DoShakeSoon");
		}
	}
	
	/// <summary>
	/// Left empty so that finishing off the child tangles triggers nothing here.
	/// </summary>
	protected override void AllChildsDestroyed () {}
	
	private IEnumerator DoShakeSoon () {
		yield return new WaitForSeconds(0.8f);
		Aaru.Instance.ScreenShake(12.0f, 0.25f, 0.08f);
	}

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
