/*
 * Draws an editor gizmo at this object's position, either a unit wire sphere or a solid unit cube,
 * colored by the four color fields; the sphere wins when both are set.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour {
	public bool BoxGizmo;
	public bool SphereGizmo = true;
	
	public float rColor = 1f;
	public float gColor = 1f;
	public float bColor = 1f;
	public float aColor = 1f;

	
	void OnDrawGizmos() {
		Gizmos.color = new Color(rColor, gColor, bColor, aColor);
		if(SphereGizmo) {
			Gizmos.DrawWireSphere(transform.position, 1f);
		}
		else if( BoxGizmo)
		{
			Gizmos.DrawCube(transform.position, new Vector3(1,1,1));
		}
	}
}
