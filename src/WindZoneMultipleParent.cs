using UnityEngine;

/// <summary>
/// Shared count of the WindZones referencing this object that currently contain the player.
/// </summary>
public class WindZoneMultipleParent : MonoBehaviour
{
    private int enterCount = 0;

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
