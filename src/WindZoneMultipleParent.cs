using UnityEngine;

/// <summary>
/// Shared count of the WindZones referencing this object that currently contain the player, and
/// the zone the group was entered by.
/// </summary>
public class WindZoneMultipleParent : MonoBehaviour
{
    private int enterCount = 0;
    public WindZone EnteredZone;

    public int EnterCount
    {
        get
        {
            return enterCount;
        }
        set
        {
            enterCount = value;
        }
    }
}
