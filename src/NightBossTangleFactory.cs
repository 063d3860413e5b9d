using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shuffles side groups and scatters tangles around spawn points at each load.
/// </summary>
public class NightBossTangleFactory : MonoBehaviour
{
    [SerializeField]
    private List<Transform> tangleList = null;
    /// <summary>
    /// The factor we are going to use to determin max spawn radius
    /// </summary>
    [SerializeField]
    private float maxTotalSpawnRadiusOffset = 3;
    [SerializeField]
    private List<Transform> spawnLocations = new List<Transform>();
    [SerializeField]
    private List<Transform> leftTangles = new List<Transform>();
    [SerializeField]
    private List<Transform> middleTangles = new List<Transform>();
    [SerializeField]
    private List<Transform> rightTangles = new List<Transform>();
    [SerializeField]
    private List<Color> colorValues = new List<Color>();

    [SerializeField]
    private List<Transform> allTangles = new List<Transform>();

    /// <summary>
    /// Take all tangles and place them randomly in random spawn locations and make positions random as well
    /// </summary>
    private void Awake() {
        tangleList = new List<Transform>();

        //Random list order based on tangle classification
        int listCase = Random.Range(0, 6);
        switch(listCase) {
            case 0:
                tangleList.AddRange(leftTangles);
                tangleList.AddRange(middleTangles);
                tangleList.AddRange(rightTangles);
                break;
            case 1:
                tangleList.AddRange(middleTangles);
                tangleList.AddRange(rightTangles);
                tangleList.AddRange(leftTangles);
                break;
            case 2:
                tangleList.AddRange(middleTangles);
                tangleList.AddRange(leftTangles);
                tangleList.AddRange(rightTangles);
                break;
            case 3:
                tangleList.AddRange(leftTangles);
                tangleList.AddRange(rightTangles);
                tangleList.AddRange(middleTangles);
                break;
            case 4:
                tangleList.AddRange(rightTangles);
                tangleList.AddRange(leftTangles);
                tangleList.AddRange(middleTangles);
                break;
            case 5:
                tangleList.AddRange(rightTangles);
                tangleList.AddRange(middleTangles);
                tangleList.AddRange(leftTangles);
                break;
            default:
                break;
        }


        int tangleListCount = tangleList.Count;

        // spawnLocations must hold at least as many entries as tangleList, since each tangle is
        // parented to the spawn point with the same index.
        for(int i = 0; i < tangleListCount; i++) {

            tangleList[i].parent = spawnLocations[i];
            tangleList[i].localPosition = new Vector3(0, 0, -2);

            // The angle is drawn in whole degrees and turned into radians for Mathf.Cos and
            // Mathf.Sin, so the directions spread evenly around the circle.
            float angle = Random.Range(0, 360) * Mathf.Deg2Rad;
            float spawnRadius = Random.Range(0, maxTotalSpawnRadiusOffset);
            // The spawn point is moved outward by spawnRadius, then the tangle moves further along
            // the same direction by between half and all of the remainder, so the total stays
            // within maxTotalSpawnRadiusOffset. Example: offset 3 and spawnRadius 1 give a tangle
            // shift of 1 to 2.
            float remainingRadius = maxTotalSpawnRadiusOffset - spawnRadius;

            Vector3 spawnPos = new Vector3(spawnRadius * Mathf.Cos(angle), spawnRadius * Mathf.Sin(angle), 0);
            // The tangle is a child of the spawn point, so moving the spawn point moves the tangle
            // with it.
            spawnLocations[i].position += spawnPos;

            spawnRadius = Random.Range(remainingRadius / 2, remainingRadius);
            spawnPos = new Vector3(spawnRadius * Mathf.Cos(angle), spawnRadius * Mathf.Sin(angle), 0);

            tangleList[i].position += spawnPos;
        }
    }
}
