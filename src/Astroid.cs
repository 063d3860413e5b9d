/*
 * Moves the asteroid along its local right axis at the speed passed to MoveAstroid and spins its
 * child RotateObject with a random sign. Until MoveAstroid runs, the speed is zero.
 */
using UnityEngine;

public class Astroid : MonoBehaviour {
	
	public bool setupInScene;
	public float objSpeed, rotSpeed;
	
	private float theSpeed;
	
	void Start () {
		if (setupInScene) {
			MoveAstroid (objSpeed, rotSpeed);	
		}
	}
	
	public void MoveAstroid (float theVelo, float theRotSpeed) {
		if (Random.value < 0.5f) {
			theRotSpeed *= -1;
		}
		theSpeed = theVelo;
		RotateObject theRotationScript = gameObject.GetComponentInChildren<RotateObject>();
		theRotationScript.ZRotSpeed(theRotSpeed);
		theRotationScript.StartRotate();
	}
	
	void Update () {
		transform.Translate(Vector3.right * Time.deltaTime * theSpeed);
	}
}
