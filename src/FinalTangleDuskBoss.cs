/*
 * A final tangle that, on every enable, also shrinks its gun collider to a scale of 0.001.
 */
using UnityEngine;

public class FinalTangleDuskBoss : FinalTangle {

	[SerializeField]
	private Transform gunCollider;

	protected override void OnEnable(){

		base.OnEnable ();

		gunCollider.localScale = new Vector3 (0.001f,0.001f,0.001f);

	}
	

}
