/*
 * Stays alive across scene loads and sends session results to the online leaderboards through
 * BxAds. Each report rounds the float value to an int and passes the board identifier.
 */
using UnityEngine;

public class LeaderBoard : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Initialize();
    }

    private void Initialize()
    {

    }

    /// <summary>
    /// Called from Game.SavePlayerGameInfo with the final score.
    /// </summary>
    public void reportScore(float pScore)
    {
       
        BxAds.GetInstance().GPGReportScore(Mathf.RoundToInt(pScore), Common.IDLeaderBoardScore);
    }

    public void reportMaxHighSpeedTime(float pScore)
    {
        BxAds.GetInstance().GPGReportScore(Mathf.RoundToInt(pScore), "YOUR_LEADERBOARD_ID_HIGH_SPEED_TIME");
    }

    public void reportDistance(float pScore)
    {
        BxAds.GetInstance().GPGReportScore(Mathf.RoundToInt(pScore), Common.IDLeaderBoardDistance);
    }

    public void reportOppositeDistance(float pScore)
    {
        BxAds.GetInstance().GPGReportScore(Mathf.RoundToInt(pScore), Common.IDLeaderBoardOppositeDistance);
    }

    /// <summary>
    /// Opens the leaderboard interface provided by BxAds.
    /// </summary>
    public void showLeaderBoard()
    {
        BxAds.GetInstance().GPGShowLeaderboards();
    }
}
