/*
 * Runs the boss's three side events; each one lowers eventsLeft from three. Once all three have
 * fired, CheckToDestroy destroys every object in destroyList. The left event spins the left wheel,
 * shows the sticky zone, removes the front bridge and shakes the screen. The right event spins the
 * right wheel and rolls the boulder. The middle event shows the explosions, breaks the ground 0.65
 * s later, tells the boulder its platform is gone and enables the final tangle after 11.4 s.
 * Separately, LeftTangleDestroyed raises a wall on every call, and on the second call it shifts
 * the waypoint and plays a stick sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//this one works for the last mid platform
public class DuskBossSpellController : BossSpellController {

	[SerializeField]
	private GameObject stickyZone;


	[SerializeField]
	private Animation rollingBoulder;

	[SerializeField]
	private GameObject rightWheel;

	[SerializeField]
	private GameObject leftWheel;

	[SerializeField]
	private GameObject groundToBreak;

	[SerializeField]
	private Transform sklunkWayPoint;

	[SerializeField]
	private Transform wallToMove;

	[SerializeField]
	private GameObject bridge_fg;

	[SerializeField]
	private GameObject bridge_bg;

	[SerializeField]
	private GameObject bridgeExplosions;
	

	/// <summary>
	/// Two left tangles, so the waypoint shift and sound happen on the second call only; later
	/// calls drive the count negative and skip them.
	/// </summary>
	private int leftTanglesLeft = 2;
    [SerializeField]
    private List<GameObject> destroyList = new List<GameObject>();

	private bool firstStickSound = true;

    private int eventsLeft = 3;

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	public void LeftTangleDestroyed(){
	
		--leftTanglesLeft;

		float moveSpeed = 3;
		// The target is taken from the wall's current position, so each call aims six units
		// higher. Overlapping calls run separate move coroutines on the same wall.
		StartCoroutine (MoveObject (wallToMove, (wallToMove.position + new Vector3 (0, 6, 0)), moveSpeed));

		if (leftTanglesLeft == 0) {
			sklunkWayPoint.position += new Vector3 (-8.5f, 0, 0);

			if(firstStickSound)
			{
				firstStickSound = false;
				AudioController.Play ("duskBossLeftStick1", wallToMove);
			}
			else
			{
				AudioController.Play ("duskBossLeftStick2", wallToMove);
			}
			
			
		}
	}

	private IEnumerator MoveObject(Transform thisTransform, Vector3 endPos, float moveSpeed){

		// The step is fixed from the first frame's deltaTime. For example, 3 × 0.02 s gives 0.06
		// units every frame after that, whatever the later frame times are.
		float rate = moveSpeed * Time.deltaTime;

		// The move stops within 0.3 units of the target rather than exactly on it.
		while(Vector3.Distance(thisTransform.position, endPos) > 0.3f){
			
			thisTransform.position = Vector3.MoveTowards (thisTransform.position, endPos, rate);
			yield return null;
			
		}
	}

	public override void StartLeftEvent(){

		// SendMessage needs a StartRotate receiver on the wheel object.
		leftWheel.SendMessage ("StartRotate");
		StartCoroutine ("PlayAudioOffsetRoutine");
		stickyZone.SetActive (true);
		Destroy(bridge_fg);
		bridge_bg.renderer.enabled = false;
		Aaru.Instance.ScreenShake (1.1f, 0.9f, 0.05f);
		--eventsLeft;
		CheckToDestroy ();
	}

	private IEnumerator PlayAudioOffsetRoutine(){
	
		yield return new WaitForSeconds(0.3f);
		leftWheel.audio.Play ();
	}

	public override void StartRightEvent(){
	
		
		rightWheel.SendMessage ("StartRotate");
		rightWheel.audio.Play ();
		rollingBoulder.Play ();
		--eventsLeft;
		CheckToDestroy ();
	}

	public override void StartMiddleEvent(){

		StartCoroutine ("WaitToDisableBridge");
		bridgeExplosions.SetActive (true);

		// Sent by name, so the boulder must still exist and have a PlatDestroyed method such as
		// DuskBossBoulder's.
		if(rollingBoulder != null)
			rollingBoulder.gameObject.SendMessage("PlatDestroyed");

		StartCoroutine ("EnableFinalTangleInSecs");

		--eventsLeft;
		CheckToDestroy ();

	}

    private IEnumerator WaitToDisableBridge()
    {
        yield return new WaitForSeconds(0.65f);
        Destroy(groundToBreak);
        Destroy(stickyZone);
    }

	private IEnumerator EnableFinalTangleInSecs(){

		yield return new WaitForSeconds (11.4f);
		EnableFinalTangle ();
	}

	private void CheckToDestroy(){
		// Each event lowers eventsLeft once, so the list is destroyed when the third of the three
		// events arrives.
		if (eventsLeft < 1) {
            for (int a = 0; a < destroyList.Count; a++)
            {
                Destroy(destroyList[a]);
            }
		}
	}

	void OnDisable(){
		
		StopAllCoroutines ();
		
	}
}
