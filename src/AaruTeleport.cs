/*
 * Moves the player to their bullet's position when the teleport axis is pressed and a bullet
 * exists. Before moving, BulletRaycast pushes that position away from layer-10 colliders found by
 * short rays. If the spot stays blocked, the teleport is refused with a bullet-death sound. In
 * both cases the bullet is then destroyed through AaruShoot.
 */
using UnityEngine;

public class AaruTeleport : MonoBehaviour {

	#region Consts
	private const float RAYLENGTH = 1.25f;
	private const float COS45 = (0.707f);
	private const float RAY_MOV_VERTICALHORIZONTAL = 1.4f;
	private const float RAY_MOV_SLOPE = 1.4f;
	#endregion
	
	#region Private variables
	private Transform myTransform;
	private AaruShoot AaruShootScript;
	private Transform theBullet;
	private Vector3 bulletPos;
	private float[] distanceCheck = new float[8];
	/// <summary>
	/// Slots by probe direction: 0 down, 1 up, 2 left, 3 right, 4 up-right, 5 up-left, 6
	/// down-right, 7 down-left.
	/// </summary>
	private RaycastHit[] detRay = new RaycastHit[8];
	/// <summary>
	/// True when the bullet spot is judged blocked; the teleport is skipped if it is still true
	/// after the CanKill message.
	/// </summary>
	private bool toClose;
	private Vector3 tempPos;
	private short counter;
	private string teleportInput;
	#endregion
	
	#region Public variables
	public bool canTeleport;
	#endregion
	
	#region Defaults
	private void Awake() {
		//put controls into variables
		teleportInput = GameInfo.Instance.GamePadInput[3];
	}
	
	// Use this for initialization
	private void Start () {
		
		myTransform = transform;
		AaruShootScript = (AaruShoot) myTransform.GetComponent("AaruShoot");
	}
	
	// Update is called once per frame
	private void Update () {
		// Teleport ends by destroying the bullet, after which HasShot reports false, so holding
		// the button teleports once per shot.
		if (Input.GetAxis(teleportInput) > 0.1f && AaruShootScript.HasShot() == true && canTeleport == true) {
			canTeleport = false;
			Teleport();
		}
	}
	#endregion
	
	//Called when the teleport button is pressed
	public void Teleport() {
		theBullet = AaruShootScript.TheBullet();
		bulletPos = theBullet.position;
		BulletRaycast();
		// SendMessage runs synchronously and toClose is reset only in BulletRaycast, so a ToClose
		// call made while CanKill is handled still refuses the teleport.
		theBullet.SendMessage("CanKill");		
		bulletPos = theBullet.position;
		
		if (toClose == false) {
			gameObject.SendMessage("DoTeleportEffectPre");
			myTransform.position = bulletPos;
			gameObject.SendMessage("DoTeleportEffectPost");
			AudioController.Play("playerTeleport");
		} else {
			AudioController.Play("bulletDeath");
		}
		canTeleport = true;
		AaruShootScript.DestroyBullet();
	}
	
	void BulletRaycast() {
		toClose = false;
		// Rays hit only colliders on layer 10.
		int mask = (1 << 10);
		counter = 0;
		tempPos = bulletPos;
		// Runs up to four passes, each casting from the last corrected position, and stops early
		// after a pass with no hits. If the fourth pass still hits, toClose stays true.
		while (counter < 4) {
			toClose = false;
			//[0] & [1] raycast up and down
			if (Physics.Raycast(tempPos, -Vector3.up, out detRay[0], RAYLENGTH, mask) && Physics.Raycast(tempPos, Vector3.up, out detRay[1], RAYLENGTH, mask)) {
				toClose = true;
			} else {
				if (Physics.Raycast(tempPos, -Vector3.up, out detRay[0], RAYLENGTH, mask)) {
					distanceCheck[0] = detRay[0].distance;
					// Pushes away until the hit surface is 1.4 away; for example, a floor 0.5
					// below lifts the position by 0.9.
					bulletPos.y += RAY_MOV_VERTICALHORIZONTAL - distanceCheck[0];
					toClose = true;
				}
				if (Physics.Raycast(tempPos, Vector3.up, out detRay[1], RAYLENGTH, mask)) {
					distanceCheck[1] = detRay[1].distance;
					bulletPos.y -= RAY_MOV_VERTICALHORIZONTAL - distanceCheck[1];
					toClose = true;
				}
			}
			//[2] & [3] raycast left and right
			if (Physics.Raycast(tempPos, -Vector3.right, out detRay[2], RAYLENGTH, mask) && Physics.Raycast(tempPos, Vector3.right, out detRay[3], RAYLENGTH, mask)) {
				toClose = true;
			} else {
				if (Physics.Raycast(tempPos, -Vector3.right, out detRay[2], RAYLENGTH, mask)) {
					distanceCheck[2] = detRay[2].distance;
					bulletPos.x += RAY_MOV_VERTICALHORIZONTAL - distanceCheck[2];
					toClose = true;
				}
				if (Physics.Raycast(tempPos, Vector3.right, out detRay[3], RAYLENGTH, mask)) {
					distanceCheck[3] = detRay[3].distance;
					bulletPos.x -= RAY_MOV_VERTICALHORIZONTAL - distanceCheck[3];
					toClose = true;
				} 
			}
			// Diagonals are probed only when the straight rays found nothing in this pass.
			if (toClose == false) {
				//[4] & [7] raycast slope top right to bottom left
				if (Physics.Raycast(tempPos, new Vector3(1f,1f,0f), out detRay[4], RAYLENGTH, mask) && Physics.Raycast(tempPos, new Vector3(-1f,-1f,0f), out detRay[7], RAYLENGTH, mask)) {
					toClose = true;
				} else {
					if (Physics.Raycast(tempPos, new Vector3(1f,1f,0f), out detRay[4], RAYLENGTH, mask)) {
						// 0.707 turns the diagonal hit distance into its equal x and y parts, and
						// the push is applied on both axes.
						distanceCheck[4] = (COS45 * detRay[4].distance);
						bulletPos.x -= RAY_MOV_SLOPE - distanceCheck[4];
						bulletPos.y -= RAY_MOV_SLOPE - distanceCheck[4];
						toClose = true;
					}
					if (Physics.Raycast(tempPos, new Vector3(-1f,-1f,0f), out detRay[7], RAYLENGTH, mask)) {
						distanceCheck[7] = (COS45 * detRay[7].distance);
						bulletPos.x += RAY_MOV_SLOPE - distanceCheck[7];
						bulletPos.y += RAY_MOV_SLOPE - distanceCheck[7];
						toClose = true;
					}
				}
				//[5] & [6] raycast slope top left to bottom right
				if (Physics.Raycast(tempPos, new Vector3(-1f,1f,0f), out detRay[5], RAYLENGTH, mask) && Physics.Raycast(tempPos, new Vector3(1f,-1f,0f), out detRay[6], RAYLENGTH, mask)) {
					toClose = true;
				} else {
					if (Physics.Raycast(tempPos, new Vector3(-1f,1f,0f), out detRay[5], RAYLENGTH, mask)) {
						distanceCheck[5] = (COS45 * detRay[5].distance);
						bulletPos.x += RAY_MOV_SLOPE - distanceCheck[5];
						bulletPos.y -= RAY_MOV_SLOPE - distanceCheck[5];
						toClose = true;
					} 
					if (Physics.Raycast(tempPos, new Vector3(1f,-1f,0f), out detRay[6], RAYLENGTH, mask)) {
						distanceCheck[6] = (COS45 * detRay[6].distance);
						bulletPos.x -= RAY_MOV_SLOPE - distanceCheck[6];
						bulletPos.y += RAY_MOV_SLOPE - distanceCheck[6];
						toClose = true;
					}
				}
			}
			if (toClose == true) {
				tempPos = bulletPos;
			} else {
				break;
			}
			counter ++;
		}
		theBullet.position = bulletPos;
	}
	
	#region Collection
	public void ToClose() {
		toClose = true;
	}
	#endregion
}
