/*
 * Holds GameInfo settings and progress in public fields so they can be serialized. The constructor
 * supplies defaults for a fresh save, and AssignRuntimeInfo overwrites every field from the
 * running GameInfo.
 */
using System;
 
[Serializable]
 public class GameInfoSerializable
{
    public int volumeSettingMusicS;
    public int volumeSettingFoliesS;
    public int gameDifficultyS;
    public int gameLanguageS;
    public int displayTimerS;
    public int screenShakeS;
    public int[] domainTutS;
    public int[] domainDayS;
    public int[] domainDuskS;
    public int[] domainNightS;
    public int[] domainDawnS;
    public int[] cutsceneProgressS;
    public string offlineNameS;
    public int chargeToAimS;
    public string[] gamePadInputS;
    public int vSyncS;

   public GameInfoSerializable()
   {
     // Default arrays have fixed sizes: 3 tutorial slots, 5 each for the day, dusk, night and dawn
     // domains, 12 cutscene slots, and four gamepad action names in the order Jump, Charge, Shoot,
     // Teleport; offlineNameS starts as "NA".
     volumeSettingMusicS = 100; volumeSettingFoliesS = 100; gameDifficultyS = 1; gameLanguageS = 0; displayTimerS = -1; screenShakeS = 1; domainTutS = new int[3]; domainDayS = new int[5]; domainDuskS = new int[5]; domainNightS = new int[5]; domainDawnS = new int[5]; cutsceneProgressS = new int [12]; offlineNameS = "NA"; chargeToAimS = -1; gamePadInputS = new string[4] {"Jump", "Charge", "Shoot", "Teleport"}; vSyncS = -1;
   }

  /// <summary>
  /// Values are read from the static GameInfo.Instance, field by field.
  /// </summary>
  public void AssignRuntimeInfo(GameInfo Instance)
  {
     volumeSettingMusicS = GameInfo.Instance.VolumeSettingMusic;
     volumeSettingFoliesS = GameInfo.Instance.VolumeSettingFolies;
     gameDifficultyS = GameInfo.Instance.GameDifficulty;
     gameLanguageS = GameInfo.Instance.GameLanguage;
     displayTimerS = GameInfo.Instance.DisplayTimer;
     screenShakeS = GameInfo.Instance.ScreenShake;
     domainTutS = GameInfo.Instance.DomainTut;
     domainDayS = GameInfo.Instance.DomainDay;
     domainDuskS = GameInfo.Instance.DomainDusk;
     domainNightS = GameInfo.Instance.DomainNight;
     domainDawnS = GameInfo.Instance.DomainDawn;
     cutsceneProgressS = GameInfo.Instance.CutsceneProgress;
     offlineNameS = GameInfo.Instance.OfflineName;
     chargeToAimS = GameInfo.Instance.ChargeToAim;
     gamePadInputS = GameInfo.Instance.GamePadInput;
     vSyncS = GameInfo.Instance.VSync;
  }
}
