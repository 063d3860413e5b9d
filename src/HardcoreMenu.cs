/*
 * Shows the global "hardcore" leaderboard as pages of 15 rows, with pages 0 to 9. OnEnable copies
 * the entries already held by highScoreInterface, requests the first page, and starts ShowStats
 * and ReCheckStats. ReCheckStats runs every two seconds and redraws whenever more entries have
 * arrived since the copy. HideStats and OnDisable stop every coroutine, which also ends that
 * polling loop. Paging redraws the page and blocks clicks for 1.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HardcoreMenu : MonoBehaviour
{
    private int currentPage;
    private int maxPage = 9;
    /// <summary>
    /// One flag per page; once set, that page's board is never requested again, because OnEnable
    /// does not reset it.
    /// </summary>
    private int[] downloadedStats = new int[10];
    private bool displayingStats;
    private AlphaFade[] statsAlphaFadeScript;
    private TextFade[] statsTextFadeScript;

    private List<AaruHighScoresInterface.ScoreEntry> globalLeaderBoard;

    KeyCode backButton;

    public TextMesh playerNames;
    public TextMesh playerTimes;
    public tk2dAnimatedSprite[] bgSprites;
    public TextMesh playerNameTextChecker;


    void Awake()
    {
        statsAlphaFadeScript = playerNames.transform.parent.GetComponentsInChildren<AlphaFade>();
        statsTextFadeScript = playerNames.transform.parent.GetComponentsInChildren<TextFade>();

        // Change the font.
        Font newFont = (Font)Resources.Load("FreeSerif", typeof(Font));
        playerNames.font = newFont;

        playerNames.fontStyle = FontStyle.Italic;
        playerNames.fontSize = 75;
        playerNames.lineSpacing = 0.725f;
        playerNames.renderer.material = newFont.material;

        backButton = KeyCode.JoystickButton1;
    }

    void OnEnable()
    {
        globalLeaderBoard = new List<AaruHighScoresInterface.ScoreEntry>();
        globalLeaderBoard.AddRange(GameInfo.Instance.highScoreInterface.mLeaderboardsGlobal["hardcore"]);

        currentPage = 0;
        StartDownloading(0);

        DisplayStats();
    }

    void Update()
    {
        if (Input.GetKeyDown(backButton) && GameInfo.Instance.CanClick)
        {
            GoBack();
        }
    }

    void StartDownloading(int pageNum)
    {
        if( downloadedStats[pageNum] == 0 )
        {
            downloadedStats[pageNum] = 1;
            // Page numbers are zero-based here but one-based in the board name: page 0 requests
            // "hardcore_1".
            GameInfo.Instance.highScoreInterface.ForceUpdateLeaderBoard("hardcore_" + (pageNum+1), enum_LeaderBoardRequest.Global);
        }
    }

    void NextPage( int dir )
    {
        // Forward paging needs more than 15 * (currentPage + 1) entries: with 31 entries, page 1
        // can move to page 2, since 31 > 30.
        if ((dir == 1 && currentPage < maxPage && globalLeaderBoard.Count > 15 * (currentPage+1)) || (dir == -1 && currentPage > 0))
        {
            currentPage += dir;

            StartDownloading(currentPage);

            HideStats();
            DisplayStats();
            // Started after HideStats, whose StopAllCoroutines would otherwise cancel it and leave
            // CanClick false.
            StartCoroutine( CanClick() );
        }
    }

    void GoBack()
    {
        transform.parent.SendMessage("LeaveExtrasHardcore");
    }

    IEnumerator CanClick()
    {
        GameInfo.Instance.CanClick = false;
        yield return new WaitForSeconds(1.2f);
        GameInfo.Instance.CanClick = true;
    }

    public void DisplayStats()
    { // Need to do this so we can cancel it...
        // Started by name, so both can be stopped as named coroutines.
        StartCoroutine("ShowStats");
        StartCoroutine("ReCheckStats");
    }

    public void HideStats()
    {
        StopAllCoroutines();
        
        if (displayingStats)
        {
            displayingStats = false;
            // Negative steps are passed when hiding, positive ones when showing.
            FadeStats(-0.08f);
        }
    }

    IEnumerator ShowStats()
    {
        yield return new WaitForSeconds(1f);

        // Takes a fresh copy only when the source list has grown.
        if (globalLeaderBoard.Count < GameInfo.Instance.highScoreInterface.mLeaderboardsGlobal["hardcore"].Count)
        {
            globalLeaderBoard = new List<AaruHighScoresInterface.ScoreEntry>();
            globalLeaderBoard.AddRange(GameInfo.Instance.highScoreInterface.mLeaderboardsGlobal["hardcore"]);
        }

        int pageStart = 15 * currentPage;
        int maxIterGlobal = 15;

        // A partial last page: with 31 entries, page 2 starts at 30 and shows 1 row.
        if (globalLeaderBoard.Count - pageStart < maxIterGlobal)
        {
            maxIterGlobal = globalLeaderBoard.Count - pageStart;
        }

        // With no rows for this page, the old text and fade state are left as they are.
        if (maxIterGlobal != 0)
        {
            playerNames.text = string.Empty;
            playerTimes.text = string.Empty;

            displayingStats = true;

            for (int i = pageStart; i < pageStart + maxIterGlobal; i++)
            {
                AaruHighScoresInterface.ScoreEntry tempStats = globalLeaderBoard[i];

                string playerName = GameInfo.Instance.highScoreInterface.ParseUserId(tempStats.userId);
                int playerScore = tempStats.score;

                playerNames.text += PlayerName(playerName) + "\n";
                playerTimes.text += TimeToString(playerScore.ToString()) + "\n";

                // bgSprites needs at least 15 elements, one per row.
                bgSprites[i - pageStart].Play("PlayerStatsBG");
            }

            if (maxIterGlobal < 15)
            {
                // Pads the remaining rows with blank lines and the transparent sprite, so all 15
                // rows are set.
                for (int i = maxIterGlobal; i < 15; i++)
                {
                    playerNames.text += "\n";
                    playerTimes.text += "\n";

                    bgSprites[i].Play("Trophy_Transparant");
                }
            }

            FadeStats(0.05f);
        }
    }

    IEnumerator ReCheckStats()
    {
        yield return new WaitForSeconds(2);

        // True once at least one entry exists for the current page.
        if (GameInfo.Instance.highScoreInterface.mLeaderboardsGlobal["hardcore"].Count >= 15 * currentPage + 1)
        {
            if (!displayingStats)
            {
                StartCoroutine("ShowStats");
            }
            else if (globalLeaderBoard.Count < GameInfo.Instance.highScoreInterface.mLeaderboardsGlobal["hardcore"].Count)
            {
                displayingStats = false;
                FadeStats(-0.15f);
                StartCoroutine("ShowStats");
            }
        }
        // Restarts itself, so the check repeats every two seconds until the coroutines are
        // stopped.
        StartCoroutine("ReCheckStats");
    }

    public void FadeStats(float fadeStep)
    {
        for (int i = 0; i < statsAlphaFadeScript.Length; i++)
        {
            statsAlphaFadeScript[i].FadeFromCurrent(fadeStep);
        }

        for (int i = 0; i < statsTextFadeScript.Length; i++)
        {
            statsTextFadeScript[i].FadeTheText(fadeStep);
        }
    }

    string TimeToString(string theTime)
    {
        // Splits the score's digits at 4, 2 and 2 and reorders them: "12345678" becomes
        // "78-56-1234".
        string year = theTime.Substring(0, 4);
        string month = theTime.Substring(4, 2);
        string day = theTime.Substring(6, 2);

        return (day + "-" + month + "-" + year);
    }

    string PlayerName(string iniName)
    {
        playerNameTextChecker.text = iniName;

        // Width is measured by rendering into the hidden checker TextMesh; 13.3 is the limit in
        // world units.
        if (playerNameTextChecker.renderer.bounds.size.x > 13.3f)
        {
            playerNameTextChecker.text += "...";

            while (playerNameTextChecker.renderer.bounds.size.x > 13.3f)
            {
                // Removes the three dots plus two more characters and then adds the dots back, so
                // each pass makes the name two characters shorter.
                playerNameTextChecker.text = playerNameTextChecker.text.Substring(0, playerNameTextChecker.text.Length - 5);
                playerNameTextChecker.text += "...";
            }
        }
        return playerNameTextChecker.text;
    }

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
