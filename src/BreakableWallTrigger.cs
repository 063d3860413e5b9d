using UnityEngine;

/// <summary>
/// When the charging player stays in this trigger aimed inside one of the configured angle windows,
/// it notifies an optional target, tells the parent BreakableWall to explode, and destroys itself
/// so it fires once.
/// </summary>
public class BreakableWallTrigger : MonoBehaviour 
{
	private BreakableWall brwScript;
	public float xVelocityBoost = 15;
	public float[] minValue;
	public float[] maxValue;
	
	public bool flipExplosion;
	public float yVelocityBoost;
	public Transform sendMessageTo;
	
	private bool mouseAim;
	
	void Start()
	{
		mouseAim = GameInfo.Instance.ChargeToAim == 1;
	}
	
	void OnTriggerStay(Collider hit) 
	{
		if (hit.gameObject.tag == "Player" && Aaru.Instance.IsCharging)
		{
			bool aimInRange = false;
			float[] aimData = Aaru.Instance.Aim(mouseAim);
			
			for (int i = 0; i < minValue.Length; i++)
			{
				// The aim value is shifted by 90 and tested against minValue[i]..maxValue[i] pairs
				// by index, so maxValue needs at least as many entries as minValue.
				if ((aimData[2]+90) >= minValue[i] && (aimData[2]+90) <= maxValue[i])
				{
					aimInRange = true;
					break;
				}
			}
			
			if (aimInRange)
			{
				if (sendMessageTo != null) sendMessageTo.SendMessage("WallBreak");
			
				brwScript =	transform.parent.GetComponent<BreakableWall>();
				brwScript.ExplodeWall(flipExplosion, hit.transform.position, aimData[2]+180, xVelocityBoost, yVelocityBoost);
				Destroy(gameObject);
			}
		}
	}
}
