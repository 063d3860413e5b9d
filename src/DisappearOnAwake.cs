/*
 * Hides the mesh renderer at Start and leaves the object active.
 */
using UnityEngine;

public class DisappearOnAwake : MonoBehaviour {
	MeshRenderer myMeshRenderer;
	
	void Awake () {
		myMeshRenderer = this.GetComponent<MeshRenderer>();
	}
	
	void Start () {
		myMeshRenderer.enabled = false;
	}
}
