/*
 * Component holding run and level state, such as checkpoint, world, level, pickups, deaths and
 * timing, that survives scene loads.
 */
using System;
using UnityEngine;

public class Variables: MonoBehaviour
{
    public int checkPointNumber;
    public int worldSelected;
    public int levelSelected;
    public int pickableItemMax;
    public int pickableItemCount;
    public int deathCount;
    public int lastLevelID;
    public string lastLevelName = "";
    public int finishedTheLevel;
    public bool firstStart = true;
    public string startsPlay = "";
    public bool duskEnabled;
    public bool dawnFinished;
    public bool duskFinished;
    public bool easyMode;
    public int qualitySetting = 2;

    public float levelStartTime;
    public float deathStartTime;

    public bool justDied;

   
    /// <summary>
    /// Records the local start time, marks the object to survive scene changes before leaving this
    /// scene, then loads build index 1.
    /// </summary>
    void Awake ()
    {
        startsPlay = DateTime.Now.ToString();
        DontDestroyOnLoad(gameObject);
        
        Application.LoadLevel(1);
    }


}
