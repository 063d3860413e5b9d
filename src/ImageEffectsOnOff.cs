/*
 * Empty component with no behaviour; it only supplies an attachable type.
 */
using UnityEngine;

public class ImageEffectsOnOff : MonoBehaviour {
}
