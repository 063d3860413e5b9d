/*
 * Slide triggers for the player: a start trigger (endTrigger false) blocks moving and charging,
 * plays the slide sound and restores control after 0.6 seconds, while an end trigger restores
 * control at once and cancels the pending restore.
 */
using System.Collections;
using UnityEngine;
 
public class WaterSlideCanMove: MonoBehaviour
{
    public bool endTrigger = true;
    public bool turnOnCharge = true;
    
    void OnTriggerEnter(Collider hit)
    {
        if(hit.gameObject.tag == "Player")
        {
			if (!endTrigger)
			{
			Aaru.Instance.CanMove = false;
			Aaru.Instance.CanCharge = false;
			AudioController.Play("playerSlide");
            // Restarting the timer makes the 0.6 seconds count from the latest entry.
            StopCoroutine("TurnOnAgain");
            StartCoroutine("TurnOnAgain");
			}
			else
			{
            StopCoroutine("TurnOnAgain");
            AudioController.Stop("playerSlide", 0.3f);
			Aaru.Instance.CanMove = true;
			// Charging comes back only when turnOnCharge is set.
			Aaru.Instance.CanCharge = turnOnCharge;
			}
        }

    }
    
    IEnumerator TurnOnAgain()
    {
        yield return new WaitForSeconds(0.6f);
         Aaru.Instance.CanMove = true;
		Aaru.Instance.CanCharge = turnOnCharge;
        AudioController.Stop("playerSlide", 0.2f);
    }
    /// <summary>
    /// A pending restore is dropped when the component is disabled.
    /// </summary>
    void OnDisable()
    {
    StopAllCoroutines();
    }

}
