/*
 * On Awake, shifts the object in the XY plane by a random length between offsetMinLength and
 * offsetMaxLength in a random direction. GetOffsetLength reports the chosen length.
 */
using UnityEngine;

public class AwakeOffset : MonoBehaviour {
	
	private float offsetLength;

    [SerializeField]
    private float offsetMinLength = 1.0f;
    [SerializeField]
    private float offsetMaxLength = 4.0f;
	
	void Awake () {
		offsetLength = Random.Range(offsetMinLength, offsetMaxLength);
		float randForce = Random.Range(0.0f, 360.0f);
		transform.position += new Vector3(Mathf.Cos(randForce) * offsetLength, Mathf.Sin(randForce) * offsetLength, 0f);
	}

    public float GetOffsetLength()
    {
        return offsetLength;
    }
}
