/*
 * On Awake, deletes the PlayerPrefs key held in myString, unless null.
 */
using UnityEngine;

public class playerPrefsDeleteOnAwake : MonoBehaviour
{
    public string myString;
	
	void Awake(){
		if (myString != null)
		{
			PlayerPrefs.DeleteKey(myString);
		}
	}
}
