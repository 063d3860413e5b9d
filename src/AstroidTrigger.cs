using UnityEngine;

public class AstroidTrigger : MonoBehaviour {
	
	private GameObject parentObject;
	private tk2dAnimatedSprite animSprite;
	
	void Start () {
		animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
	}
	
	/// <summary>
	/// Explodes the asteroid on contact with an object named AstroidTrigger or tagged Wall.
	/// </summary>
	void OnTriggerEnter (Collider hit) {
		if (hit.gameObject.name == "AstroidTrigger" && transform.parent != null) {
			DestroyAstroid();
		}
		if (hit.gameObject.tag == "Wall" && transform.parent != null) {
			DestroyAstroid();
		}
	}
	
	/// <summary>
	/// Detaching first stops a second hit from running this again. The grandparent is destroyed
	/// after 0.1 s, while this sprite plays Bridge_Explosion2 or 3 and lives one more second.
	/// </summary>
	private void DestroyAstroid () {
		AudioController.Play("dawnAstroidExp", transform);
		parentObject = transform.parent.parent.gameObject;
		transform.parent = null;
		collider.enabled = false;
		Destroy(parentObject, 0.1f);
		animSprite.Play("Bridge_Explosion"+ Random.Range(2,4));
		Destroy(gameObject, 1.0f);
	}
}
