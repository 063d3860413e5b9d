/*
 * A small tangle that, when destroyed, runs the base tangle destruction and then sends up to two
 * messages by name to one configured object. Having all its children destroyed does nothing.
 */
using UnityEngine;

public class SendObjectMessageSmallTangle : Tangle
{
    [SerializeField]
    private GameObject SendMessageToObject = null;
    [SerializeField]
    public string message;
    [SerializeField]
    public string messageTwo = string.Empty;

    /// <summary>
    /// Not used
    /// </summary>
    protected override void AllChildsDestroyed() {
        
    }

    /// <summary>
    /// When tangle is Destroyed
    /// </summary>
    protected override void DestroyTangle() {
        base.DestroyTangle();
        
        if(SendMessageToObject != null) {
            SendMessageToObject.SendMessage(message);
        }
        // The second message is sent only when it is non-empty, and it goes to the same target
        // object.
        if(messageTwo != string.Empty) {
            SendMessageToObject.SendMessage(messageTwo);
        }
    }
}
