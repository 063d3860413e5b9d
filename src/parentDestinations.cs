/*
 * After a 0.01 s delay, parents this object to Aaru's transform and places it at Aaru's position
 * plus offset converted by ToVectorThree.
 */
using UnityEngine;
using System.Collections;

public class parentDestinations : MonoBehaviour {
    
	[SerializeField]
	private bool rightDestination;
	[SerializeField]
	private bool leftDestination = true;
	[SerializeField]
	private Vector2 offset = new Vector2(0f,0f);



	private void Start(){
		StartCoroutine("ParentToAaru");
    }

	IEnumerator ParentToAaru(){
		yield return new WaitForSeconds (0.01f);
		transform.parent = Aaru.Instance.GetTransform ();
		transform.position = Aaru.Instance.GetTransform().position + offset.ToVectorThree();
	}

	/// <summary>
	/// Disabling during the delay cancels the parenting.
	/// </summary>
	private void OnDisable(){
		StopAllCoroutines ();
	}
}
