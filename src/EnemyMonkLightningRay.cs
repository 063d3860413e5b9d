/*
 * Each frame, stretches and rotates this sprite so it spans from itself to a connecting point, and
 * switches it as a lethal beam. An object named KillLightning turns the beam off when it enters
 * and back on when it leaves. When lightningEndPos2 is set, turning off only retargets the beam
 * there. Turning on shows the child at once, but CanKill delays the renderer and lethality. A
 * player already inside is killed when the beam becomes lethal.
 */
using UnityEngine;
using System.Collections;

public class EnemyMonkLightningRay : MonoBehaviour {
	
	public Transform lightningEndPos;
	public Transform lightningEndPos2;
	public GameObject extraLightning;
	public GameObject theChild;
	
	public float extraWaitTime = 0.2f;
	
	private Transform connectingPoint;
	private bool isEnabled = false;
	private bool canKill = false;
	
	private float oneLen = 29.73f;
	
	private bool isInside;
	
	private float angle, dis, xDiff, yDiff;
	
	void Start()
	{
		connectingPoint = lightningEndPos;
		// TurnOff does nothing here because isEnabled starts false; TurnOn then enables the beam
		// and starts CanKill.
		TurnOff();
		TurnOn();
	}

	void Update()
	{	
		// Dividing by oneLen turns the gap into the y scale; for example, a gap of 59.46 gives a
		// scale of 2.
		dis = (Vector3.Distance(transform.position, connectingPoint.position))/oneLen;
	    xDiff = connectingPoint.position.x - transform.position.x;
        yDiff = connectingPoint.position.y - transform.position.y;	
		xDiff /= dis;
		yDiff /= dis;
      	// Atan cannot tell opposite directions apart, so 180 is added when xDiff is positive to
      	// cover that half-plane.
      	angle = (Mathf.Atan(yDiff/xDiff) * Mathf.Rad2Deg) - 90;
      	if (xDiff > 0.0f) 
      	{
      	    angle = angle + 180.0f;
      	}      	
		transform.localScale=new Vector3(1.0f, dis, 1.0f);
	    transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if(hit.transform.name == "KillLightning")
			TurnOff();
		
		if(hit.transform.tag == "Player")
		{
			// A player who enters before canKill is only marked inside, so TryToKill can kill them
			// once the beam turns lethal.
			if(canKill)	
				hit.transform.SendMessage("Death");
			else
				isInside = true;
		}
		
		if(hit.transform.tag == "Bullet" && canKill)
			hit.transform.SendMessage("DestroyBullet");
	}
	
	void OnTriggerExit(Collider hit)
	{
		if(hit.transform.name == "KillLightning")
			TurnOn();
		
		if(hit.transform.tag == "Player")
			isInside = false;
	}
	
	void TurnOn()
	{
		// Restores the primary end point after TurnOff has moved the beam to lightningEndPos2.
		if(lightningEndPos2 != null)
			connectingPoint = lightningEndPos;
								
		if(!isEnabled)
		{
			theChild.SetActive(true);
			
			isEnabled = true;
			
			StartCoroutine(CanKill());
		}
	}
	
	void TurnOff()
	{
		if(isEnabled)
		{
			if(lightningEndPos2 != null)
				connectingPoint = lightningEndPos2;
			else	
			{
				theChild.SetActive(false);
				renderer.enabled = false;
				if(extraLightning != null)
					StartCoroutine(ExtraOn(false));				
				canKill = false;
				
				isEnabled = false;
			}
		}
	}
	
	void TryToKill()
	{
		if(isInside)
			Aaru.Instance.SendMessage("Death");
	}
	
	IEnumerator CanKill()
	{
		// Renderer appears after 0.05 s and becomes lethal another 0.05 s later, rechecking
		// isEnabled after each wait in case TurnOff came first.
		yield return new WaitForSeconds(0.05f);
		if(isEnabled)
		{
			renderer.enabled = true;
			if(extraLightning != null)
				StartCoroutine(ExtraOn(true));
			
			yield return new WaitForSeconds(0.05f);
			if(isEnabled)
			{
				canKill = true;
				TryToKill();
			}
		}
	}
	
	IEnumerator ExtraOn(bool onOff)
	{
		yield return new WaitForSeconds(extraWaitTime);
		// The receiver gets 1 to switch on and 0 to switch off.
		extraLightning.SendMessage("TurnOnOff", onOff ? 1 : 0);
	}
	
	void OnDisable()
	{
		StopAllCoroutines();
	}
}
