/*
 * On each enable, fits the box collider's width to the rendered width of the child text and
 * centres it on the text along x, keeping its y and z.
 */
using UnityEngine;

public class TranslationCollider : MonoBehaviour {

	private TextMesh theText;
	private BoxCollider theCollider;
	
	// Use this for initialization
	void Awake () {
	
		theCollider = (BoxCollider) gameObject.GetComponent(typeof(BoxCollider));
		theText = GetComponentInChildren<TextMesh>();
	}
	
	
	void OnEnable () {
		
		theCollider.size = new Vector3( theText.renderer.bounds.size.x, theCollider.size.y, theCollider.size.z );
		theCollider.center = new Vector3 ( theText.renderer.bounds.center.x - gameObject.transform.position.x, theCollider.center.y, theCollider.center.z ); 
	
	}
	
}
