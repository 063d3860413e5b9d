/*
 * Pushes the player, and optionally bullets, while they stay in this trigger, and fades the global
 * listener volume down on entry and back up on exit. Zones sharing a WindZoneMultipleParent act as
 * one: its count lets only the first entry run the enter effects and only the last exit run the
 * exit effects, on the zone recorded as entered. While the player is inside, CanChargeAgain keeps
 * setting the player's charge flag.
 */
using UnityEngine;
using System.Collections;

public class WindZone : MonoBehaviour
{
    public float yVelocity = 25.0f;
    public bool   pushPlayer = true;
    public float  xVelocity = 0.0f;
    public bool   pushBullet = false;
    private float xVelo;
    private float yVelo;
    private float xBVelo;
    private float yBVelo;
    private float currentVolume;
    private float minVolume;
    private float maxVolume;
    private bool isInside = false;
    private float volumeStep = 0.03f;
    private int enterCount = 0;
    public WindZoneMultipleParent multipleZonesParent;
    private bool multipleZones = false;

    void Start()
    {
        xVelo = xVelocity;
        yVelo = yVelocity;
        xBVelo = xVelocity;
        yBVelo = yVelocity;

        if (multipleZonesParent != null)
        {
            multipleZones = true;
        }

        // minVolume is 30% of the saved volume setting; at 0.03 every 0.02 seconds, a fade from
        // 1.0 to 0.3 takes about 24 steps, near half a second.
        maxVolume = GameInfo.Instance.VolumeSetting;
        minVolume = maxVolume*0.3f;
        currentVolume = maxVolume;
    }

    /// <summary>
    /// Restarts itself by name, so it runs until OnTriggerExit or OnDisable stops it, setting
    /// HasLandedAfterCharge once per second.
    /// </summary>
    IEnumerator CanChargeAgain()
    {
        yield return new WaitForSeconds(1);
        Aaru.Instance.HasLandedAfterCharge = true;
        StartCoroutine("CanChargeAgain");
    }

    /// <summary>
    /// Lowers the volume one step, clamping at minVolume, and schedules the next step only while
    /// isInside holds, so an exit ends it after the current wait.
    /// </summary>
    IEnumerator ChangeVolumeEnter()
    {
        currentVolume -= volumeStep;
        if (currentVolume <= minVolume)
        {
            StopCoroutine("ChangeVolume");
            currentVolume = minVolume;
            AudioListener.volume = currentVolume;
            yield break;
        }else{
            AudioListener.volume = currentVolume;
            yield return new WaitForSeconds(0.02f);
            if (isInside)
            {
                StartCoroutine("ChangeVolumeEnter");
            }
        }
    }

    /// <summary>
    /// Mirror of the enter fade: it rises to maxVolume and continues only while the player is
    /// outside.
    /// </summary>
    IEnumerator ChangeVolumeExit()
    {
        currentVolume += volumeStep;
        if (currentVolume >= maxVolume)
        {
            StopCoroutine("ChangeVolume");
            currentVolume = maxVolume;
            AudioListener.volume = currentVolume;
            yield break;
        }
        else
        {
            AudioListener.volume = currentVolume;
            yield return new WaitForSeconds(0.02f);
            if (!isInside)
            {
                StartCoroutine("ChangeVolumeExit");
            }
        }
    }

    void OnTriggerEnter(Collider hit)
    {
        if(pushPlayer && hit.gameObject.tag == "Player")
        {
            if (multipleZones)
            {
                multipleZonesParent.EnterCount += 1;
            }
            // With grouped zones, EnterCount reaches 1 only on the first zone entered, so further
            // overlapping zones just add to the count.
            if(multipleZones == false || multipleZonesParent.EnterCount == 1){
                if (multipleZones)
                {
                    multipleZonesParent.EnteredZone = this;
                }
                isInside = true;
                // Stopping the exit fade first keeps both fades from changing AudioListener.volume
                // together.
                StopCoroutine("ChangeVolumeExit");
                StartCoroutine("ChangeVolumeEnter");
                AudioController.Play("dawnWindZone");
                Aaru.Instance.PlayAnimState(5, 0.1f);
                Aaru.Instance.Grounded = false;
                StartCoroutine("CanChargeAgain");
            }
        }
    }

    void OnTriggerExit(Collider hit)
    {
        if (pushPlayer && hit.gameObject.tag == "Player")
        {
            if (multipleZones)
            {
                multipleZonesParent.EnterCount -= 1;
            }

            if (multipleZones == false || multipleZonesParent.EnterCount == 0)
            {
                // The zone the group was entered by ran the enter effects, so it ends them.
                WindZone entered = multipleZones ? multipleZonesParent.EnteredZone : this;
                entered.isInside = false;
                entered.StopCoroutine("ChangeVolumeEnter");
                entered.StartCoroutine("ChangeVolumeExit");
                AudioController.Stop("dawnWindZone", 0.5f);
                Aaru.Instance.HasLandedAfterCharge = true;
                entered.StopCoroutine("CanChargeAgain");
            }
        }
    }

    void OnTriggerStay(Collider hit)
    {
        if(pushPlayer && hit.gameObject.tag == "Player")
        {
            // Runs every physics step while the player overlaps, so Grounded stays false and each
            // nonzero wind component replaces the player's velocity on that axis.
            Aaru.Instance.Grounded = false;
            if(yVelocity != 0.0f)
            {
                Aaru.Instance.yVelocity = yVelocity;
            }

            if(xVelocity != 0.0f)
            {
                Aaru.Instance.xVelocity = xVelocity;
            }
        }

        if(pushBullet && hit.gameObject.tag == "Bullet")
        {
            if(yVelocity != 0.0f)
            {
                // Multiplying by the wind's sign measures speed along the wind direction. With a
                // vertical wind of 25, a bullet moving up faster than 32.5 loses 2.5 per step,
                // otherwise it gains 7.5; the horizontal limit is the plain magnitude, at 30%
                // either way.
                if (hit.rigidbody.velocity.y * Mathf.Sign(yBVelo) > Mathf.Abs(yBVelo) * 1.3f)
                {
                    hit.rigidbody.velocity -= new Vector3(0, yBVelo * 0.1f, 0);
                }else{
                    hit.rigidbody.velocity += new Vector3(0, yBVelo * 0.3f, 0);
                }
            }

            if(xVelocity != 0.0f)
            {
                if (hit.rigidbody.velocity.x * Mathf.Sign(xBVelo) > Mathf.Abs(xBVelo))
                {
                    hit.rigidbody.velocity -= new Vector3(xBVelo * 0.3f, 0.0f, 0.0f);
                }else{
                    hit.rigidbody.velocity += new Vector3(xBVelo * 0.3f, 0.0f, 0.0f);
                }
            }
        }
    }

    void OnDestroy(){
        // AudioListener.volume is global, so destroying the zone puts back the full saved volume.
        if (AudioListener.volume != maxVolume)
        {
            AudioListener.volume = maxVolume;
        }
    }

    void OnDisable(){
        StopAllCoroutines();
    }
}
