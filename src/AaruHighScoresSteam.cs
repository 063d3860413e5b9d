/*
 * Implements the high-score backend on Steam leaderboards through ManagedSteam's IStats. Start
 * resets the busy flags, builds the upload and download queues, subscribes to the find, download
 * and upload result events, and queues the first downloads. Downloads (requestLeaderboard) and
 * uploads (DoUploadScore) run as coroutines that poll the shared flags forcedDownloading,
 * uploading, requestingHandle and downloading, so that each waits for the others before touching
 * Steam. FindLeaderBoard sets requestingHandle; the find callback stores the handle and either
 * starts a download or leaves the handle for an upload; the result callbacks clear the flags.
 * Downloaded rows land in the Global, GlobalAroundUser or Friends list picked by dataRequestType,
 * then are sorted by rank and trimmed.
 */
using System;
using System.Collections.Generic;
using ManagedSteam;
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;
using UnityEngine;
public class  AaruHighScoresSteam: AaruHighScoresInterface
{
   /// <summary>
   /// Steam stats interface captured in Start; it stays null until Start runs with Steam available.
   /// </summary>
   private IStats stats;
   /// <summary>
   /// True from FindLeaderBoard until the find callback returns; every coroutine waits on it before
   /// its next request.
   /// </summary>
   private bool requestingHandle;
   /// <summary>
   /// Set by FindLeaderBoard; when true, the find callback downloads a page window and the download
   /// callback trims into the global list with the hardcore cap.
   /// </summary>
   private bool hardcoreLeaderboard;
   /// <summary>
   /// First rank of the hardcore page, 15 × (page − 1); page 4 gives 45.
   /// </summary>
   private int hardcoreStartRank;
   List<KeyValuePair<int,ManagedSteam.CallbackStructures.LeaderboardScoresDownloaded>> mHandlers;
   /// <summary>
   /// Handle from the last successful find; DoUploadScore uploads to it once requestingHandle
   /// clears.
   /// </summary>
   private LeaderboardHandle mLeaderBoardHandle;
   /// <summary>
   /// Set on each FindLeaderBoard and read again when results arrive to choose the target list, so
   /// it relies on the busy flags keeping one request outstanding.
   /// </summary>
   private LeaderboardDataRequest dataRequestType;
    /// <summary>
    /// All setup is in Start, which OnlineStatus may also rerun.
    /// </summary>
    public AaruHighScoresSteam () 
   {
}
    /// <summary>
    /// userID must be the decimal 64-bit Steam ID string stored in ScoreEntry.userId or
    /// GameInfo.UserName; Convert.ToUInt64 throws on text that is not such a number. Returns that
    /// user's persona name.
    /// </summary>
    public override string ParseUserId (string userID)
   {
      SteamID id = new SteamID(Convert.ToUInt64(userID));
      return Steamworks.SteamInterface.Friends.GetFriendPersonaName(id);
   }
    /// <summary>
    /// Sorts in place with ScoreEntry.RankComparison, then drops everything past count; 25 entries
    /// with count 20 remove indices 20 to 24.
    /// </summary>
    private void SortAndTrimLeaderBoard (List<AaruHighScoresInterface.ScoreEntry> pLeaderBoard, int count)
   {
      pLeaderBoard.Sort(new Comparison<AaruHighScoresInterface.ScoreEntry>(AaruHighScoresInterface.ScoreEntry.RankComparison));
      if (pLeaderBoard.Count > count)
      {
         pLeaderBoard.RemoveRange(count, pLeaderBoard.Count - count);
      }
}
    /// <summary>
    /// When Steam was never set up, this adds the Steamworks component if it is missing and reruns
    /// Start, but still reports offline on this call. The next call may succeed. A Steam that is
    /// set up but not running only reports offline, so the callbacks are not added again.
    /// </summary>
    public override bool OnlineStatus (bool ageCheck = true)
   {
      if (Steamworks.SteamInterface != null && Steamworks.SteamInterface.IsSteamRunning())
      {
         return Steamworks.SteamInterface.User.IsLoggedOn();
      }
      if (Steamworks.SteamInterface == null)
      {
       
         if (this.gameObject.GetComponent<Steamworks>() == null)
		 {
			this.gameObject.AddComponent<Steamworks>();
		 }
         // If SteamInterface is still null after adding the component, Start returns after
         // resetting the flags, so no handlers are subscribed on this path.
         this.Start();
      }
      return false;
}
    public override void Start ()
   {
      // Flags are cleared before the null check, so even an offline Start leaves nothing marked
      // busy.
      downloading = false;
      forcedDownloading = false;
      uploading = false;
      requestingHandle = false;
      if (Steamworks.SteamInterface == null)
      {
         // Without Steam, the queues, stats and event handlers are left as they were.
         return;
      }
      if (!Steamworks.SteamInterface.User.IsLoggedOn())
      {
         // This only disables the component; the setup below still runs.
         enabled = false;
      }
      initDictionary();
      uploadQue = new Queue<System.Collections.IEnumerator>();
      downloadQue = new List<AaruHighScoresInterface.DownloadItem>();
      stats = Steamworks.SteamInterface.Stats;
      stats.LeaderboardFindResult += new ResultEvent<LeaderboardFindResult>(this.LeaderboardFindResultGlobal);
      stats.LeaderboardScoresDownloaded += new ResultEvent<LeaderboardScoresDownloaded>(this.LeaderboardScoresDownloaded);
      stats.LeaderboardScoreUploaded += new ResultEvent<LeaderboardScoreUploaded>(this.LeaderboardScoreUploaded);
      // The Steam ID in decimal, the same form the download callback stores as userId, so
      // UploadScore can find the player's own row by UserName.
      GameInfo.Instance.UserName = Steamworks.SteamInterface.User.GetSteamID().ToString();
      InitialDownload();
}
    /// <summary>
    /// Queues a forced update for domains 4 down to 0, then reorders the queue by the selected
    /// world, or by the domain progression when WorldSelected is -1. newStatsDownloaded is cleared
    /// so that it turns true only after this batch drains in requestLeaderboard.
    /// </summary>
    private void InitialDownload ()
   {
      newStatsDownloaded = false;
      this.ForceUpdateDomain(4, -1);
      this.ForceUpdateDomain(3, -1);
      this.ForceUpdateDomain(2, -1);
      this.ForceUpdateDomain(1, -1);
      this.ForceUpdateDomain(0, -1);
      if (GameInfo.Instance.WorldSelected == -1)
      {
         this.ReorderDownloadQue(GameInfo.Instance.GetWorldDomainProgression(), false);
      }
      else
      {
         this.ReorderDownloadQue(GameInfo.Instance.WorldSelected, false);
      }
}
    private void LeaderboardScoreUploaded (LeaderboardScoreUploaded value, bool ioFailure)
   {
      // A failed upload just releases the uploading flag; no refresh is queued.
      if (value.Success == 0)
      {
         this.uploading = false;
         return;
      }
      // With KeepBest, Steam reports no change when the stored best stays, so the three views are
      // refreshed only when the board value actually moved.
      if (value.ScoreChanged != 0)
      {
         this.ForceUpdateLeaderBoard(this.stats.GetLeaderboardName(value.Leaderboard), enum_LeaderBoardRequest.Global);
         this.ForceUpdateLeaderBoard(this.stats.GetLeaderboardName(value.Leaderboard), enum_LeaderBoardRequest.GlobalAroundUser);
         this.ForceUpdateLeaderBoard(this.stats.GetLeaderboardName(value.Leaderboard), enum_LeaderBoardRequest.Friends);
      }
      // Clearing uploading last ends DoUploadScore's final wait and frees the download coroutines.
      this.uploading = false;
}
    private void LeaderboardScoresDownloaded (LeaderboardScoresDownloaded entries, bool ioFailure)
   {
      // For any hardcore page this is the single board name "hardcore", so the trimming below uses
      // that key.
      string boardName = this.stats.GetLeaderboardName(entries.Leaderboard);
      // Each row becomes a ScoreEntry holding the decimal Steam ID, score and rank, and AddScore
      // replaces that user's earlier row in the list chosen by dataRequestType.
      for (
      int i = 0; i < entries.EntryCount; i++)
      {
         LeaderboardEntry leaderboardEntry;
         this.stats.GetDownloadedLeaderboardEntry(entries.Entries, i, out leaderboardEntry, new int[]
         {
            2
         });
         AaruHighScoresInterface.ScoreEntry newScore = new AaruHighScoresInterface.ScoreEntry(leaderboardEntry.User.AsUInt64.ToString(), leaderboardEntry.Score, leaderboardEntry.Rank);
         this.AddScore(newScore, boardName);
      }
      // Hardcore results are trimmed in the global list to the hardcore cap; other results are
      // trimmed in the list that matches the request type.
      if (this.hardcoreLeaderboard)
      {
         this.SortAndTrimLeaderBoard(this.mLeaderboardsGlobal[boardName], AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_HARDCORE);
      }
      else
      {
         if (this.dataRequestType == LeaderboardDataRequest.Friends)
         {
            this.SortAndTrimLeaderBoard(this.mLeaderboardsFriends[boardName], AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_FRIENDS);
         }
         else
         {
            if (this.dataRequestType == LeaderboardDataRequest.Global)
            {
               this.SortAndTrimLeaderBoard(this.mLeaderboardsGlobal[boardName], AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_GLOBAL);
            }
            else
            {
               if (this.dataRequestType == LeaderboardDataRequest.GlobalAroundUser)
               {
                  this.SortAndTrimLeaderBoard(this.mLeaderboardsGlobalAroundUser[boardName], AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_GLOBALAROUND);
               }
            }
         }
      }
      // Releases the requestLeaderboard wait that follows FindLeaderBoard.
      this.downloading = false;
}
    /// <summary>
    /// Routes the entry by dataRequestType; boardName must already be a key in the chosen
    /// dictionary, because the indexer throws otherwise.
    /// </summary>
    private void AddScore (AaruHighScoresInterface.ScoreEntry newScore, string boardName)
   {
      if (this.dataRequestType == LeaderboardDataRequest.Friends)
      {
         this.DoAddScore(this.mLeaderboardsFriends[boardName], newScore);
      }
      else
      {
         if (this.dataRequestType == LeaderboardDataRequest.Global)
         {
            this.DoAddScore(this.mLeaderboardsGlobal[boardName], newScore);
         }
         else
         {
            if (this.dataRequestType == LeaderboardDataRequest.GlobalAroundUser)
            {
               this.DoAddScore(this.mLeaderboardsGlobalAroundUser[boardName], newScore);
            }
         }
      }
}
    /// <summary>
    /// Find returns null when the user has no row, and Remove(null) then removes nothing; otherwise
    /// the first row with that userId is replaced, so a fresh download updates rather than
    /// duplicates.
    /// </summary>
    private void DoAddScore (List<AaruHighScoresInterface.ScoreEntry> board, AaruHighScoresInterface.ScoreEntry newScore)
   {
      board.Remove(
      board.Find(
      (
      AaruHighScoresInterface.ScoreEntry x) =>

       { return x.userId == newScore.userId;} )
       );
      board.Add(newScore);
}
    private void LeaderboardFindResultGlobal (LeaderboardFindResult foundLeaderBoardResult, bool ioFailure)
   {
      if (ioFailure)
      {
         this.requestingHandle = false;
      }
      // Board not found: the stored handle is kept and no download starts.
      if (foundLeaderBoardResult.LeaderboardFound == 0)
      {
         this.requestingHandle = false;
         return;
      }
      this.mLeaderBoardHandle = foundLeaderBoardResult.Leaderboard;
      // During an upload the find only supplies the handle for DoUploadScore, so no download is
      // issued.
      if (!this.uploading)
      {
         // Set before requestingHandle clears below, so a coroutine waiting on both never sees the
         // pair idle between the find and the download.
         this.downloading = true;
		 
         if (this.hardcoreLeaderboard)
         {
            // Page window from hardcoreStartRank to hardcoreStartRank + 16; page 2 asks for 15 to
            // 31.
            this.stats.DownloadLeaderboardEntries(foundLeaderBoardResult.Leaderboard, this.dataRequestType, this.hardcoreStartRank, this.hardcoreStartRank + 15 + 1);
         }
         else
         {
            if (this.dataRequestType == LeaderboardDataRequest.Friends)
            {
               this.stats.DownloadLeaderboardEntries(foundLeaderBoardResult.Leaderboard, this.dataRequestType, 0, AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_FRIENDS);
            }
            else
            {
               if (this.dataRequestType == LeaderboardDataRequest.Global)
               {
                  this.stats.DownloadLeaderboardEntries(foundLeaderBoardResult.Leaderboard, this.dataRequestType, 0, AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_GLOBAL);
               }
               else
               {
                  // Half the around-user cap on each side of the player; a cap of 11 gives i = 5
                  // and asks for -5 to 5.
                  int i = Mathf.FloorToInt((AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_GLOBALAROUND - 1) / 2);
                  this.stats.DownloadLeaderboardEntries(foundLeaderBoardResult.Leaderboard, this.dataRequestType, -i, i);
               }
            }
         }
      }
      this.requestingHandle = false;
}
    protected override System.Collections.IEnumerator requestLeaderboard (string leaderBoardName)
{
      // The request type comes from the last downloadQue item, so that item must be the one for
      // leaderBoardName when this starts.
      enum_LeaderBoardRequest requestType = downloadQue [downloadQue.Count - 1].routineRequestType;
       while ( this.forcedDownloading || this.uploading )
      {
         yield return null;
		 
      }
      // No yield lies between the wait ending and this claim, so two coroutines cannot both take
      // the slot in one frame; the slot is held until the end, after the next item's coroutine has
      // started.
      this.forcedDownloading = true;
       while ( this.requestingHandle || this.downloading || this.uploading )
      {
         yield return null;
      }
      LeaderboardDataRequest thisRequest = evaluateDataRequest(requestType);
      FindLeaderBoard(leaderBoardName, thisRequest);
       // Waits for the find and then for the download it triggered.
       while ( this.requestingHandle || this.downloading || this.uploading )
      {
         yield return null;
      }
      // Removes this item by name and type and chains the new last item. The chained coroutine
      // runs to its first wait and yields there, since forcedDownloading stays true until it is
      // cleared below.
      if (downloadQue.Count > 1)
      {
         downloadQue.RemoveAt (downloadQue.FindIndex( (AaruHighScoresInterface.DownloadItem x) => { return x.leaderBoardName == leaderBoardName && x.routineRequestType == requestType; } ));
         StartCoroutine(this.requestLeaderboard(this.downloadQue[this.downloadQue.Count - 1].leaderBoardName));
      }
      else
      {
         // Only one item is left, so the batch is done: newStatsDownloaded is raised and index 0,
         // this item, is removed.
         this.newStatsDownloaded = true;
         this.downloadQue.RemoveAt(0);
      }
      this.forcedDownloading = false;
}
    /// <summary>
    /// Names starting with "hardcore" end in a page number. "hardcore3" maps to start rank 30 and
    /// "hardcore_10" to 135 on the single "hardcore" board. The plain name "hardcore" (the run's
    /// upload and its refresh) has no page number and reads as page 1.
    /// </summary>
    private void FindLeaderBoard (string name, LeaderboardDataRequest requestType)
   {
      this.requestingHandle = true;
	  dataRequestType = requestType;
      if (name.StartsWith("hardcore"))
      {
         int visualOrder = int.TryParse(name.Substring(8).TrimStart('_'), out visualOrder) ? visualOrder : 1;
         this.hardcoreStartRank = 0 + 15 * (visualOrder - 1);
         name = "hardcore";
         this.hardcoreLeaderboard = true;
      }
      else
      {
         this.hardcoreLeaderboard = false;
      }
      stats.FindOrCreateLeaderboard(name, LeaderboardSortMethod.Ascending, LeaderboardDisplayType.TimeMilliSeconds);
}
    /// <summary>
    /// Maps the game's request kind to Steam's; any value not matched falls back to Global.
    /// </summary>
    private LeaderboardDataRequest evaluateDataRequest (enum_LeaderBoardRequest requestType)
   {
      LeaderboardDataRequest result = LeaderboardDataRequest.Global;
      if (requestType == enum_LeaderBoardRequest.Friends)
      {
         result = LeaderboardDataRequest.Friends;
      }
      else
      {	
         if (requestType == enum_LeaderBoardRequest.Global)
         {
            result = LeaderboardDataRequest.Global;
         }
         else
         {
            if (requestType == enum_LeaderBoardRequest.GlobalAroundUser)
            {
               result = LeaderboardDataRequest.GlobalAroundUser;
            }
            else
            {
               if (requestType == enum_LeaderBoardRequest.Users)
               {
                  result = LeaderboardDataRequest.Users;
               }
            }
         }
      }
      return result;
   }
   /// <summary>
   /// Lower is better here (boards sort ascending by time), so the score is uploaded only when the
   /// cached around-user list has no row for the player or holds a higher one. Cached 52000 with
   /// new 51000 uploads; new 52000 returns.
   /// </summary>
   public override void UploadScore (int score, string levelName)
   {
      AaruHighScoresInterface.ScoreEntry scoreEntry =  mLeaderboardsGlobalAroundUser[levelName].Find((AaruHighScoresInterface.ScoreEntry x) => { return x.userId == GameInfo.Instance.UserName; } );
      if (scoreEntry == null || ( scoreEntry != null && scoreEntry.score > score ))
      {
          // An empty queue means no upload coroutine is running, so this one starts now; otherwise
          // it waits in line and the running DoUploadScore starts it when done.
          if (uploadQue.Count <= 0)
		  {
		  uploadQue.Enqueue(DoUploadScore(score, levelName));
		  StartCoroutine(uploadQue.Peek());
		  }
		  else
		  {
		  uploadQue.Enqueue(DoUploadScore(score, levelName));
		  }
         // The new score goes into the three cached lists at once, without waiting for Steam; each
         // list is capped by its own maximum.
         RecordTempScore(mLeaderboardsGlobal[levelName], score, levelName, AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_GLOBAL, enum_LeaderBoardRequest.Global, GameInfo.Instance.UserName);
         RecordTempScore(mLeaderboardsGlobalAroundUser[levelName], score, levelName, AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_GLOBALAROUND, enum_LeaderBoardRequest.GlobalAroundUser, GameInfo.Instance.UserName);
         RecordTempScore(mLeaderboardsFriends[levelName], score, levelName, AaruHighScoresInterface.MAX_NUMBER_OF_LEADERBOARD_FRIENDS, enum_LeaderBoardRequest.Friends, GameInfo.Instance.UserName);     
      }
      else
      {
      return;
      }
   }
   
   
    private System.Collections.IEnumerator DoUploadScore (int score, string levelname)
   {
       // Claims the upload slot with no yield between the wait and the set, then waits for any
       // find or download already running to finish.
       while ( this.forcedDownloading || this.uploading )
      {
         yield return null;
      }
      this.uploading = true;
       while ( this.downloading || this.forcedDownloading || this.requestingHandle )
      {
         yield return null;
      }
      // Passing the current dataRequestType keeps the value that a later download callback reads;
      // with uploading set, the find callback stores the handle and starts no download.
      this.FindLeaderBoard(levelname, this.dataRequestType);
       while ( this.requestingHandle )
      {
         yield return null;
      }
      // KeepBest lets Steam keep the better of the stored and the new score; the upload callback
      // clears uploading, which ends the next wait.
      this.stats.UploadLeaderboardScore(this.mLeaderBoardHandle, LeaderboardUploadScoreMethod.KeepBest, score, new int[1]);
       while ( this.uploading )
      {
         yield return null;
      }
      // Removes this coroutine from the head of the queue and starts the next queued upload, if
      // any.
      if (uploadQue.Count > 1)
      {
      uploadQue.Dequeue();
      StartCoroutine(uploadQue.Peek());
      }
      else
      {
      uploadQue.Dequeue();
      }
}
    public override void ClearAchievement (string achievementName)
   {
      Steamworks.SteamInterface.Stats.SetAchievement(achievementName);
}
    /// <summary>
    /// Reports only the download flag; a pending find or forced download is not included.
    /// </summary>
    public override bool IsDownloading ()
   {
      return this.downloading;
}
    /// <summary>
    /// This backend has no reconnect step; the call does nothing.
    /// </summary>
    public override void TryReconnect (bool checkIsConnected = false)
{
}
}
