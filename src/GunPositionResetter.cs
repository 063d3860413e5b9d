/*
 * Declares a component with no members; DawnTangle keeps a reference to one in gunPosSetter.
 */
using UnityEngine;

public class GunPositionResetter : MonoBehaviour 
{
}
