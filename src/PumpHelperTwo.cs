/*
 * When the player enters this trigger, crossfades the pillar animation down, but only while its y
 * is above -40.
 */
using UnityEngine;

public class PumpHelperTwo : MonoBehaviour
{
    [SerializeField]
    private Animation playMe = null;

    private void OnTriggerEnter(Collider hit) {
        if(hit.gameObject.tag == "Player") {
            if(playMe.transform.position.y > -40) {
                playMe.CrossFade("RisingElectricPillarDown");
            }
        }
    }
}
