/*
 * Every frame, moves teleSphere toward currentDestination plus a vertical yOffset, while polling
 * coroutines switch the destination. RangeUpper ping-pongs between xMinT and xMaxT. RangeCheckDown
 * waits until the sphere is within 5 units in x of a dynamic target, then hands over to
 * RangeCheckWhileGoingDown, which dips toward that target. That dip returns to the previous loop
 * destination or to xMinT. WaitAndCallRangeCheck resumes watching 2 s later, so only one dip runs
 * at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeleSphereMovement : MonoBehaviour {
	
	//
	// Objects
	//
	
	[SerializeField]
	private Transform teleSphere;
	[SerializeField]
	private Transform xMinT;
	[SerializeField]
	private Transform xMaxT;
	[SerializeField]
	private Transform currentDestination;
	[SerializeField]
	private List<Transform> dynamicTransformTargets = new List<Transform>();
	private Transform lastLoopTransform;
	private Transform dynamicDestination;

	
	
	//
	// Settings
	//
	[SerializeField]
	private float speed = 2f;
	private float yOffset;


	private void Start(){
		StartCoroutine ("RangeCheckDown");
		StartCoroutine ("RangeUpper");
	}

	private void Update(){
		teleSphere.position = Vector3.MoveTowards (teleSphere.position, currentDestination.position + new Vector3(0f, yOffset, 0f), Time.deltaTime * speed);
	}

	IEnumerator RangeCheckDown(){
		// Count is read once, so targets added to the list later are not checked.
		int listSize = dynamicTransformTargets.Count;
		while (true) {
			yield return new WaitForSeconds (0.25f);
			for (int i = 0; i < listSize; i++) {
				if(Mathf.Abs(teleSphere.position.x - dynamicTransformTargets[i].position.x) < 5f){
					StopCoroutine("RangeUpper");
					lastLoopTransform = currentDestination;
					currentDestination = dynamicTransformTargets[i];
					StartCoroutine("RangeCheckWhileGoingDown");
					StopCoroutine("RangeCheckDown");
					break;
				}
			}
			yield return null;
		}
	}

	IEnumerator RangeUpper(){
		while (true){
			yield return new WaitForSeconds(0.2f);
			// Within 0.4 units in x the sphere turns around; any non-null destination other than
			// xMinT, including a dynamic target, becomes xMinT.
			if(Mathf.Abs(teleSphere.position.x - currentDestination.position.x) < 0.4f){	
				if(currentDestination == xMinT){
					currentDestination = xMaxT;
				}else if(currentDestination){
					currentDestination = xMinT;
				}
			}
			yield return null;
		}
	} 

	IEnumerator RangeCheckWhileGoingDown(){
		bool arrived = false;
		// The dip aims 2 units below the target.
		yOffset = -2f;
		while (true){
			yield return new WaitForSeconds(0.2f);
			// Less than 2.6 units right of xMinT, the dip ends early and the loop restarts from
			// xMinT.
			if(teleSphere.position.x - xMinT.position.x < 2.6f) {
				yOffset = 0f;
				currentDestination = xMinT;
				lastLoopTransform = xMinT;
				StartCoroutine("WaitAndCallRangeCheck");
				StartCoroutine("RangeUpper");
				StopCoroutine("RangeCheckWhileGoingDown");
				break;
			}

			if(teleSphere.position.y < currentDestination.position.y && arrived == false){
				arrived = true;
				// Once below the target, the offset becomes its height difference to xMaxT, so the
				// sphere climbs back; control returns when the sphere is within 7.5 units of that
				// raised point.
				yOffset = Mathf.Abs(xMaxT.position.y - currentDestination.position.y);
			}else if(arrived == true){
				if(currentDestination.position.y + yOffset - teleSphere.position.y < 7.5f){
					yOffset = 0f;
					currentDestination = lastLoopTransform;
					StartCoroutine("WaitAndCallRangeCheck");
					StartCoroutine("RangeUpper");
					StopCoroutine("RangeCheckWhileGoingDown");
					break;
				}
			}
			yield return null;
		}
	} 
	

	IEnumerator WaitAndCallRangeCheck(){
		yield return new WaitForSeconds (2f);
		StartCoroutine ("RangeCheckDown");
	}

	private void OnDisable(){
		StopAllCoroutines ();
	}
}
