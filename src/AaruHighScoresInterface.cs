/*
 * Serves as the abstract MonoBehaviour base for platform leaderboard and trophy services, keeping
 * per-level score lists and the queues of Unity coroutines that fill or upload them. Subclasses
 * supply the platform calls, above all requestLeaderboard, which builds the routine that downloads
 * one board. Download requests sit in downloadQue as DownloadItems matched by board name and
 * request type. ForceUpdateLeaderBoard, ForceUpdateDomain and ReorderDownloadQue add or move these
 * items, and RestartQueues starts idle upload, trophy and download work. RecordTempScore updates a
 * held board locally and re-sorts it through SortAndTrimLeaderBoard, and initDictionary must run
 * before ReorderDownloadQue reads mLeaderboardsGlobal. PSSpecificStuff maps level names to numeric
 * board and trophy ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Aaru high scores interface.
/// Implementation of global leader boards and other associated services.
/// </summary>
public abstract class AaruHighScoresInterface : MonoBehaviour {
	
	#region Member Variables
	/// <summary>
	/// Hack to indicate whether we have download new global stats from one of the global leaderboards. 
	/// Picked up by GlobalStats screen at the moment. 
	/// This will only be true for one frame to start with and should probably be a status / event handler or something in the future.
	/// </summary>
	public bool newStatsDownloaded = false;
	/// <summary>
	/// As is 'Global leaderboards' is age restricted 
	/// </summary>
	public bool ageRestricted = false;
	
	/// <summary>
	/// Indicates whether we are downloading. Prevents recursive calls.
	/// </summary>
	protected bool downloading = false;
	
	/// <summary>
	/// While either this or downloading is true, RestartQueues starts no new leaderboard request.
	/// </summary>
	protected bool forcedDownloading = false;
	
	/// <summary>
	/// While true, RestartQueues does not start the head of uploadQue.
	/// </summary>
	protected bool uploading = false;
	/// <summary>
	/// While true, RestartQueues does not start the head of trophyQue.
	/// </summary>
	protected bool awardingTrophy = false;
	
	/// <summary>
	/// Pending leaderboard requests; ForceUpdateLeaderBoard and DoReorderOnLevel keep at most one
	/// item per board name and request type. It starts null, and those two methods use it without a
	/// null check, so they throw NullReferenceException until it is assigned.
	/// </summary>
	protected List<DownloadItem> downloadQue = null;
	/// <summary>
	/// Upload routines; RestartQueues starts the head with Peek, which leaves it in the queue.
	/// </summary>
	protected Queue<IEnumerator> uploadQue = null;
	/// <summary>
	/// Trophy routines, started by RestartQueues the same way as uploadQue, with Peek leaving the
	/// head queued.
	/// </summary>
	protected Queue<IEnumerator> trophyQue = null;
	
	#region General LeaderBoard Dictionaries
	// Constants
	protected static int MAX_NUMBER_OF_LEADERBOARD_FRIENDS = 10;
    /// <summary>
    /// Entry limits per board kind; they are static but neither const nor readonly, so a change
    /// affects every instance.
    /// </summary>
    protected static int MAX_NUMBER_OF_LEADERBOARD_GLOBAL = 5;
    protected static int MAX_NUMBER_OF_LEADERBOARD_GLOBALAROUND = 5;
    protected static int MAX_NUMBER_OF_LEADERBOARD_HARDCORE = 150;
	
    /// <summary>
    /// Friend leaderboards. Only containing scores from your friends
    /// </summary>
	public Dictionary<string, List<ScoreEntry>> mLeaderboardsFriends = null;
	
    /// <summary>
    /// User leaderboard. Only check if the user themselves have desecreased their highscore since last play. This is an exception to the rule
    /// where we always want to grab fresh information from online as the player asks for it
    /// </summary>
    protected Dictionary<string, List<ScoreEntry>> mLeaderboardsUsers = null;
    /// <summary>
    /// Global leaderboards. Only containing top scores world wide
    /// </summary>
    public Dictionary<string, List<ScoreEntry>> mLeaderboardsGlobal = null;
    /// <summary>
    /// Global leaderboards around the user if they appear in the leaderboard. This is not limited to steam or PSN friends
    /// </summary>
    public Dictionary<string, List<ScoreEntry>> mLeaderboardsGlobalAroundUser = null;
	#endregion
	
	#endregion
	
	#region Class and Enums

    /// <summary>
    /// Pairs a leaderboard routine with the board name and request type it was queued for, so queue
    /// lookups can match on both; the routine itself is built from the name alone.
    /// </summary>
    public class DownloadItem {

        public IEnumerator routine;
        public enum_LeaderBoardRequest routineRequestType;
        public string leaderBoardName;

        public DownloadItem(IEnumerator p_routine, enum_LeaderBoardRequest p_request, string p_boardName) {

            routine = p_routine;
            routineRequestType = p_request;
            leaderBoardName = p_boardName;
        }
    }

    /// <summary>
    /// Class the contains the information used by the global leaderboards.
    /// Both steam and the PS3 leaderboard implementation return a list with this format.
    /// </summary>
    public class ScoreEntry {

        public ScoreEntry(string p_userId, int p_score, int p_rank) {

            userId = p_userId;
            score = p_score;
            rank = p_rank;
        }

        public string userId { get; set; }
        public int score { get; set; }
        public int rank { get; set; }

        /// <summary>
        /// Equality uses userId and score only, so the same user with the same score at two
        /// different ranks counts as equal. A null or non-ScoreEntry argument returns false.
        /// </summary>
        public override bool Equals(object obj) {

            if (obj == null)
                return false;

            ScoreEntry other = obj as ScoreEntry;
            if (other == null)
                return false;

            return (this.userId == other.userId) && (this.score == other.score);
        }

        /// <summary>
        /// Typed overload with the same rule as Equals(object): rank plays no part.
        /// </summary>
        public bool Equals(ScoreEntry p) {
            // If parameter is null return false:
            if (p == null) {

                return false;
            }

            // Return true if the fields match:
            return (this.userId == p.userId) && (this.score == p.score);
        }

        /// <summary>
        /// Mixes score and rank with XOR; for example, score 12 and rank 5 give 9.
        /// </summary>
        public override int GetHashCode(){

            return score ^ rank;
        }

        // Comparer member functions return negative or positive value 
        public static int RankComparison(ScoreEntry left, ScoreEntry right) {
            // Sorts by ascending rank: ranks 2 and 5 give -3, so rank 2 comes first.
            // SortAndTrimLeaderBoard uses this comparison.
            return left.rank - right.rank;
        }

        public override string ToString() {

            // Produces text such as "<userId> Score: 120 Rank: 3".
            return userId + string.Format(" Score: {0} Rank: {1}", score, rank);
        }
    }
	
	#endregion
	#region Abstract methods

    /// <summary>
    /// Platform-specific operations that each concrete subclass supplies.
    /// </summary>
    public abstract void UploadScore(int score, string levelName);
    public abstract void ClearAchievement(string achievementName);
    public abstract string ParseUserId(string userID);
    
    public abstract bool IsDownloading();
    public abstract bool OnlineStatus(bool ageCheck = true);
    public abstract void TryReconnect(bool checkIsConnected = false);

	#endregion
	#region Start and update method overrides

    /// <summary>
    /// Empty hook, so an override can call base.Start() without side effects.
    /// </summary>
    public virtual void Start()
    {        
        return;
    }
    #endregion
	#region Leaderboards
    
    /// <summary>
    /// Queues a request for one board and request kind. On an empty queue, the new item is added
    /// and its routine is started at once. Otherwise, any existing item with the same name and type
    /// is dropped and a new one is appended at the end without being started.
    /// </summary>
    public void ForceUpdateLeaderBoard(string leaderBoardname, enum_LeaderBoardRequest requestType) {

         if(downloadQue.Count <= 0) {

            // The routine is created here from the name only; the request type lives only in the
            // DownloadItem.
            downloadQue.Add(new DownloadItem(requestLeaderboard(leaderBoardname), requestType, leaderBoardname));
            StartCoroutine(downloadQue[0].routine);
        }
        else{

            // Dropping the older duplicate keeps one item per name and type, and the fresh item
            // takes the last slot.
            int index = downloadQue.FindIndex(x => (x.leaderBoardName == leaderBoardname) && (x.routineRequestType == requestType));

            if (index >= 0) {

                downloadQue.RemoveAt(index);
            }

            downloadQue.Add(new DownloadItem(requestLeaderboard(leaderBoardname), requestType, leaderBoardname));
        }
    }

    /// <summary>
    /// Builds the routine that downloads one board. RestartQueues and DoReorderOnLevel call it too,
    /// each time creating a fresh routine rather than reusing a stored one.
    /// </summary>
    protected abstract IEnumerator requestLeaderboard(string leaderBoardName);
    
    /// <summary>
    /// Puts the current user's new score into a locally held board without waiting for a download,
    /// shifting other ranks to stay consistent. A smaller score counts as better here, because an
    /// existing entry is replaced only by a smaller value. The board must already be ordered by
    /// ascending rank with scores rising along it, as a sorted board would be.
    /// </summary>
    protected void RecordTempScore(List<ScoreEntry> leaderBoard, int score, string leaderBoardName, int numberOfEntries, enum_LeaderBoardRequest requestType, string currentUserName) {

        //Not sure if this is the correct thing to do when player name is "NA", which is set by client close to startup
        if(currentUserName == "NA"){
            return;
        }

        // Only the first entry carrying this user id is considered.
        int userIndex = leaderBoard.FindIndex(x => x.userId == currentUserName);
        int rank = -1;
        int pastRank = -1;

        bool entryChanged = false;
        if (userIndex >= 0) {      //We're already on the board

            // A smaller new value replaces the stored one. An equal or larger value leaves
            // entryChanged false, so the method ends without re-ranking or sorting.
            if (leaderBoard[userIndex].score > score) {    //Uploaded score is higher

                leaderBoard[userIndex].score = score;
                entryChanged = true;

                // The user's current rank becomes the starting point for the shift below.
                rank = leaderBoard[userIndex].rank;
            }
            else {     //Uploaded score is lower. Nothing needs to be done

            }
        }
        else {      //We're currently not on the leaderboard

            if (leaderBoard.Count > 0) {
                int lastObjectIndex = leaderBoard.Count - 1;

                // A newcomer starts one past the last rank; for example, a last rank of 7 gives 8.
                rank = leaderBoard[lastObjectIndex].rank + 1;
            }
            else {
                
                // On an empty board, the user gets rank 0 on an around-user board and rank 1 on
                // any other.
                if (requestType == enum_LeaderBoardRequest.GlobalAroundUser) {

                    rank = 0;
                }
                else {

                    rank = 1;
                }
            }

            //Add new entry
            leaderBoard.Add(new ScoreEntry(currentUserName, score, 1));
            // The rank 1 given to the added entry is a placeholder. It is overwritten after the
            // loop through index boardCount - 1, because the new entry is last.
            entryChanged = true;
        }

        // pastRank keeps the user's rank before the move, while rank may change to the new
        // position.
        pastRank = rank;
        if (entryChanged) {

            //Update ranks
            int boardCount = leaderBoard.Count;

            bool orderChanged = false;
            // Walks the whole board, including the user's own entry. The first entry whose score
            // is larger than the new one marks where the user now sits, and from there every entry
            // ranked at or above pastRank moves down by one. Example: scores 10, 20 and 30 hold
            // ranks 1 to 3, and a newcomer scores 15 (pastRank 4). The entry with 20 hands rank 2
            // to the user, then 20 and 30 move to ranks 3 and 4.
            for (int i = 0; i < boardCount; i++) {

                //Determine if the order has changed(assumes that leaderboard is ordered with highest score first)
                if (leaderBoard[i].score > score && !orderChanged) {

                    // If the first larger score already sits at or below the user's old rank, the
                    // user passed nobody and ranks stay as they are.
                    if (leaderBoard[i].rank >= pastRank) {

                        break;
                    }

                    rank = leaderBoard[i].rank;     //We can use this index's rank as base
                    orderChanged = true;
                }

                //Update rank if order has changed
                if (orderChanged && (pastRank >= leaderBoard[i].rank)) {

                    // This also bumps the user's own entry, which does not matter because its rank
                    // is set explicitly after the loop.
                    leaderBoard[i].rank++;
                }
            }

            //Update index we changed if order has changed
            if (userIndex >= 0) {

                // Overwrites whatever the loop did to the user's entry with the final position,
                // before the board is sorted by rank and trimmed.
                leaderBoard[userIndex].rank = rank;
            }
            else {

                // The new entry was appended last, so it sits at boardCount - 1.
                leaderBoard[boardCount - 1].rank = rank;
            }


            //Sort and trim again
            SortAndTrimLeaderBoard(leaderBoard, numberOfEntries);
        }
    }

    /// <summary>
    /// Moves the queued requests of one domain's levels to the end of downloadQue, whose last item
    /// is the one RestartQueues restarts. With downloadIfEmpty set, an empty global board for the
    /// domain's first level first triggers ForceUpdateDomain, and the reordering still runs
    /// afterwards.
    /// </summary>
    public void ReorderDownloadQue(int domain, bool downloadIfEmpty = false) {

        string[] levelsInDomain = GameInfo.Instance.LevelIDsByDomain(domain);
        // Looks the first level up in mLeaderboardsGlobal, so initDictionary must have run and the
        // domain needs at least one level.
        if (downloadIfEmpty && (mLeaderboardsGlobal[levelsInDomain[0]].Count <= 0))
        {
            ForceUpdateDomain(domain);
        }

        // Going from the last level to the first leaves the first level at the very end. For
        // levels a and b, b's items move first and a's follow, so the tail reads b Friends,
        // Global, GlobalAroundUser, then a Friends, Global, GlobalAroundUser.
        for (int i = levelsInDomain.Length - 1; i >= 0; i--) {

            // Lowercased to match the names ForceUpdateDomain queues.
            DoReorderOnLevel(levelsInDomain[i].ToLower());
        }
    }

    /// <summary>
    /// For each request kind of one level, a queued item is removed and replaced at the end by a
    /// fresh routine; kinds that are not queued are not added. The order Friends, Global,
    /// GlobalAroundUser leaves GlobalAroundUser last.
    /// </summary>
    private void DoReorderOnLevel(string leaderBoardname) {

        int index = downloadQue.FindIndex(x => (x.leaderBoardName == leaderBoardname) && (x.routineRequestType == enum_LeaderBoardRequest.Friends));

        if (index >= 0) {

            //Re-add item at the end
            downloadQue.RemoveAt(index);
            downloadQue.Add(new DownloadItem(requestLeaderboard(leaderBoardname), enum_LeaderBoardRequest.Friends, leaderBoardname));
        }

        index = downloadQue.FindIndex(x => (x.leaderBoardName == leaderBoardname) && (x.routineRequestType == enum_LeaderBoardRequest.Global));

        if (index >= 0) {

            //Re-add item at the end
            downloadQue.RemoveAt(index);
            downloadQue.Add(new DownloadItem(requestLeaderboard(leaderBoardname), enum_LeaderBoardRequest.Global, leaderBoardname));
        }

        index = downloadQue.FindIndex(x => (x.leaderBoardName == leaderBoardname) && (x.routineRequestType == enum_LeaderBoardRequest.GlobalAroundUser));

        if (index >= 0) {

            //Re-add item at the end
            downloadQue.RemoveAt(index);
            downloadQue.Add(new DownloadItem(requestLeaderboard(leaderBoardname), enum_LeaderBoardRequest.GlobalAroundUser, leaderBoardname));
        }

    }

    /// <summary>
    /// RestartQueues runs first, so any download it restarts uses the queue as it stood before this
    /// call. Levels are then queued from last to first, with three request kinds each.
    /// </summary>
    public void ForceUpdateDomain(int domain, int skipLevel = -1) {
        
        RestartQueues();

        string[] levelsInDomain = GameInfo.Instance.LevelIDsByDomain(domain);
        for (int i = levelsInDomain.Length - 1; i >= 0; i--) {

            // skipLevel is 1-based: skipLevel 3 skips levelsInDomain[2]. The default -1 compares
            // against -2 and skips nothing.
            if (i != (skipLevel - 1)) {
            
                // If downloadQue was empty, this first call starts the last level's around-user
                // request at once; the later calls only append.
                ForceUpdateLeaderBoard(levelsInDomain[i].ToLower(), enum_LeaderBoardRequest.GlobalAroundUser);
                ForceUpdateLeaderBoard(levelsInDomain[i].ToLower(), enum_LeaderBoardRequest.Global);
                ForceUpdateLeaderBoard(levelsInDomain[i].ToLower(), enum_LeaderBoardRequest.Friends);
            }
        }
    }

    /// <summary>
    /// Starts work on each queue that is non-null, non-empty and not already busy.
    /// </summary>
    protected void RestartQueues(){

        if (!uploading && uploadQue != null) {

            if (uploadQue.Count > 0) {

                // Peek leaves the routine at the head of the queue.
                StartCoroutine(uploadQue.Peek());
            }
        }

        if (!awardingTrophy && trophyQue != null) {

            if (trophyQue.Count > 0) {

                StartCoroutine(trophyQue.Peek());
            }
        }

        if ((forcedDownloading == false) && (downloading == false) && downloadQue != null) {

            if (downloadQue.Count > 0) {

                // Starts a new routine for the last item's board name instead of that item's
                // stored routine, and the item stays in the list.
                StartCoroutine(requestLeaderboard(downloadQue[downloadQue.Count -1].leaderBoardName));
            }
        }
    }

    #endregion
	#region Leader board utilities

    /// <summary>
    /// Swaps in a user's entry by appending the new one. When the user is absent, Find returns
    /// null, and Remove(null) then removes nothing unless the list holds a null. The result is
    /// unsorted, with the new entry last.
    /// </summary>
    protected void DoAddScore(List<ScoreEntry> board, ScoreEntry newScore) {

        board.Remove(board.Find(x => x.userId == newScore.userId));
        board.Add(newScore);
    }

    /// <summary>
    /// Sorts and trims a list
    /// </summary>
    protected void SortAndTrimLeaderBoard(List<ScoreEntry> pLeaderBoard, int count) {

        // List.Sort is not stable, so entries sharing a rank may change places.
        pLeaderBoard.Sort(ScoreEntry.RankComparison);
        if (pLeaderBoard.Count > count) {

            // Keeps the first count entries after sorting: 7 entries with count 5 lose those at
            // indexes 5 and 6, and a count of 0 empties the list.
            pLeaderBoard.RemoveRange(count, pLeaderBoard.Count - count);
        }
    }

    /// <summary>
    /// Builds new friends, global and around-user dictionaries, each with the same 24 keys: three
    /// tut levels, five each of day, dusk, night and dawn, and hardcore. Replacing the dictionaries
    /// discards the earlier lists, so references kept to them no longer follow these fields.
    /// mLeaderboardsUsers is not touched here.
    /// </summary>
    protected void initDictionary() {

        // Friends leaderboards
        mLeaderboardsFriends = null;
        // Keys are lowercase, matching the lowercased names ForceUpdateDomain queues and the names
        // LeaderBoardIntToName returns.
        mLeaderboardsFriends = new Dictionary<string, List<ScoreEntry>>();
        mLeaderboardsFriends.Add("tut_1", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("tut_2", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("tut_3", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("day_1", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("day_2", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("day_3", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("day_4", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("day_5", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dusk_1", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dusk_2", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dusk_3", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dusk_4", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dusk_5", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("night_1", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("night_2", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("night_3", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("night_4", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("night_5", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dawn_1", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dawn_2", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dawn_3", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dawn_4", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("dawn_5", new List<ScoreEntry>());
        mLeaderboardsFriends.Add("hardcore", new List<ScoreEntry>());


        // Global leaderboards
        mLeaderboardsGlobal = null;
        // Same key set as the friends dictionary.
        mLeaderboardsGlobal = new Dictionary<string, List<ScoreEntry>>();
        mLeaderboardsGlobal.Add("tut_1", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("tut_2", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("tut_3", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("day_1", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("day_2", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("day_3", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("day_4", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("day_5", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dusk_1", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dusk_2", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dusk_3", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dusk_4", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dusk_5", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("night_1", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("night_2", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("night_3", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("night_4", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("night_5", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dawn_1", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dawn_2", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dawn_3", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dawn_4", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("dawn_5", new List<ScoreEntry>());
        mLeaderboardsGlobal.Add("hardcore", new List<ScoreEntry>());


        // Global Around User leaderboards
        mLeaderboardsGlobalAroundUser = null;
        // Same key set again, so the same level name finds a list in all three dictionaries.
        mLeaderboardsGlobalAroundUser = new Dictionary<string, List<ScoreEntry>>();
        mLeaderboardsGlobalAroundUser.Add("tut_1", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("tut_2", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("tut_3", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("day_1", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("day_2", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("day_3", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("day_4", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("day_5", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dusk_1", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dusk_2", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dusk_3", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dusk_4", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dusk_5", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("night_1", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("night_2", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("night_3", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("night_4", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("night_5", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dawn_1", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dawn_2", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dawn_3", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dawn_4", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("dawn_5", new List<ScoreEntry>());
        mLeaderboardsGlobalAroundUser.Add("hardcore", new List<ScoreEntry>());

    }

    #endregion
    #region PSSpecificStuff

    /// <summary>
    /// Fixed mappings between level names, numeric board ids 1 to 24 and trophy ids 0 to 14.
    /// </summary>
    protected static class PSSpecificStuff {

        /// <summary>
        /// Converts level names to leader board ids used by PS network
        /// </summary>
        public static int LevelStringToLeaderBoardId(string levelString) {

            // Matching is exact and case sensitive: "dusk_3" gives 11, but "Dusk_3" falls through
            // to the checks below.
            switch(levelString){

                case "tut_1": return 1;
                case "tut_2": return 2;
                case "tut_3": return 3;

                case "day_1": return 4;
                case "day_2": return 5;
                case "day_3": return 6;
                case "day_4": return 7;
                case "day_5": return 8;

                case "dusk_1": return 9;
                case "dusk_2": return 10;
                case "dusk_3": return 11;
                case "dusk_4": return 12;
                case "dusk_5": return 13;

                case "night_1": return 14;
                case "night_2": return 15;
                case "night_3": return 16;
                case "night_4": return 17;
                case "night_5": return 18;

                case "dawn_1": return 19;
                case "dawn_2": return 20;
                case "dawn_3": return 21;
                case "dawn_4": return 22;
                case "dawn_5": return 23;

                default: break;
            }

            // Hardcore leaderboard
            if (levelString.StartsWith("hardcore"))
            {
                // Any name beginning with hardcore maps to 24, so a suffixed name still reaches
                // the hardcore board.
                return 24;
            }

            // Unmatched names give 0, which LeaderBoardIntToName turns into an empty string. A
            // null name passes the switch and then throws at StartsWith.
            return 0;
        }

        /// <summary>
        /// Reverses LevelStringToLeaderBoardId for ids 1 to 24, so "dusk_3" goes to 11 and back. A
        /// suffixed hardcore name comes back as plain "hardcore".
        /// </summary>
        public static string LeaderBoardIntToName(int id) {

            switch (id) {

                case 1: return "tut_1";
                case 2: return "tut_2";
                case 3: return "tut_3";

                case 4: return "day_1";
                case 5: return "day_2";
                case 6: return "day_3";
                case 7: return "day_4";
                case 8: return "day_5";

                case 9: return "dusk_1";
                case 10: return "dusk_2";
                case 11: return "dusk_3";
                case 12: return "dusk_4";
                case 13: return "dusk_5";

                case 14: return "night_1";
                case 15: return "night_2";
                case 16: return "night_3";
                case 17: return "night_4";
                case 18: return "night_5";

                case 19: return "dawn_1";
                case 20: return "dawn_2";
                case 21: return "dawn_3";
                case 22: return "dawn_4";
                case 23: return "dawn_5";
                
                case 24: return "hardcore";
                    
                // Ids outside 1 to 24, including the 0 returned for unknown names, give an empty
                // string.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Level string to trophy.
        /// Converts level names to trophy Ids.
        /// Levelname is the same format as scene names.
        /// TrophyId is the trophy IDs from our config file
        /// </summary>
        public static int LevelStringToTrophy(string levelString) {

            // Lowercasing first makes "Day_Gold" match like "day_gold" and return 2; a null name
            // throws here.
            switch (levelString.ToLower()) {

                case "day_bronze":
                    return 0;

                case "day_silver":
                    return 1;

                case "day_gold":
                    return 2;

                case "dusk_bronze":
                    return 3;

                case "dusk_silver":
                    return 4;

                case "dusk_gold":
                    return 5;

                case "night_bronze":
                    return 6;

                case "night_silver":
                    return 7;

                case "night_gold":
                    return 8;

                case "dawn_bronze":
                    return 9;

                case "dawn_silver":
                    return 10;

                case "dawn_gold":
                    return 11;

                case "world_bronze":
                    return 12;

                case "world_silver":
                    return 13;

                case "world_gold":
                    return 14;

                // Unknown names return 0, the same id as day_bronze, so the result alone cannot
                // tell them apart.
                default: 
                    return 0;
            }
        }
    }

    #endregion
}
