/*
 * A checkpoint marker. When the player enters while the saved number is lower, it stores
 * pointNumber, plays its sprite, and after 0.73 seconds swaps the sprite for the sprite's first
 * child. At load, markers at or below the saved checkpoint jump straight to that activated look,
 * move the sprite to pointPos plus yPosOffset and stop detecting the player.
 */
using UnityEngine;
using System.Collections;

public class CheckPointZone : MonoBehaviour {
	public int pointNumber;
	public tk2dAnimatedSprite animSprite;
	private GameObject activatedGameObject;
	public Transform pointPos;
	public float yPosOffset = 1.5f;

	void Awake () {
		activatedGameObject = animSprite.transform.GetChild (0).gameObject;
		if (pointNumber <= GameInfo.Instance.CheckPointNumber) {
			if (pointPos == null){
				// With no pointPos set, the first child is used, or the second child when the
				// first is the sprite itself.
				pointPos = this.transform.GetChild(0);
				if(pointPos == animSprite.transform)
					pointPos = this.transform.GetChild(1);
			}
			animSprite.transform.position = new Vector3 (pointPos.position.x, pointPos.position.y + yPosOffset, animSprite.transform.position.z);
			this.collider.enabled = false;
			if (animSprite.transform.childCount > 0) {
				animSprite.Stop ();
				animSprite.renderer.enabled = false;
				activatedGameObject.SetActive (true);
			}
			
		}
	}
	

	void OnTriggerEnter (Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			if(GameInfo.Instance.CheckPointNumber<pointNumber)
			{
				AudioController.Play ( "checkpoint",  animSprite.transform  );
				animSprite.Play ();
				GameInfo.Instance.CheckPointNumber = pointNumber;
				StartCoroutine("ChangeSprite");
			}
			gameObject.collider.enabled = false;
		}
	}
		
	IEnumerator ChangeSprite()
	{
		yield return new WaitForSeconds(0.73f);
		// Needs the one child, as in Awake.
		if (animSprite.transform.childCount > 0) {
			animSprite.Stop ();
			animSprite.renderer.enabled = false;
			activatedGameObject.SetActive (true);
		}
	}
}
