/*
 * Each enable schedules this object's removal after destroyAfterSecs seconds.
 */
using UnityEngine;

public class DestroyAfterSecOnEnable : MonoBehaviour
{

	[SerializeField]
	private float destroyAfterSecs = 5;

	void OnEnable ()
	{
		Destroy (gameObject, destroyAfterSecs);
	}
}
