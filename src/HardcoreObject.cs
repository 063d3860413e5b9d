/*
 * On Awake, sets this object's active state to enableObject when playingHardcore is set and
 * difficulty is 3, or else when checkProgression is set and DomainDawn[4] is 1; otherwise the
 * state is left unchanged.
 */
using UnityEngine;

public class HardcoreObject : MonoBehaviour
{
    public bool playingHardcore;
    public bool checkProgression;

    public bool enableObject = true;

	void Awake() {
        if (playingHardcore && GameInfo.Instance.GameDifficulty == 3)
        {
            gameObject.SetActive(enableObject);            
        }
        else if( checkProgression )
        {
            if( GameInfo.Instance.DomainDawn[4] == 1 )
            {
                gameObject.SetActive(enableObject);
            }
        }
	}

}
