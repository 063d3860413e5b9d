/*
 * Draws an editable GUI text field in a fixed screen rectangle, capped at 25 characters.
 */
using UnityEngine;

public class TextInput : MonoBehaviour {
    
    public string stringToEdit = string.Empty;
 
    void OnGUI() {
        stringToEdit = GUI.TextField(new Rect(470, 95, 200, 20), stringToEdit, 25);
    }
   
}
