/*
 * Signs the player in to Google Play Games on start unless an earlier attempt failed, and forwards
 * leaderboard scores and achievement unlocks only while signed in. The cancelLogin pref remembers
 * the last result: a failure sets it to 1, which skips automatic sign-in on later starts until
 * ShowUiLeaderboard retries. Reports made while signed out are dropped, and result callbacks are
 * ignored.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GooglePlaySingIn : MonoBehaviour
{
    /// <summary>
    /// Set only by the Authenticate callback; every report method checks it first.
    /// </summary>
    bool isLogined;

    // Use this for initialization
    void Start()
    {
        isLogined = false;

        if (PlayerPrefs.GetInt("cancelLogin", 0) == 0)
        {
            SingIn();
        }



    }


    private void SingIn()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        // Activate makes Play Games the active Social platform, so the Social calls in this class
        // go to it.
        PlayGamesPlatform.Activate();



        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {

                isLogined = true;
                PlayGamesPlatform.Instance.SetGravityForPopups(Gravity.TOP);

                PlayerPrefs.SetInt("cancelLogin", 0);
            }
            else
            {


                isLogined = false;

                PlayerPrefs.SetInt("cancelLogin", 1);
            }
            // Handle success or failure
        });


    }



    public  void PostScoreLeaderboard(int score)
    {
        if (isLogined)
        {
            Social.ReportScore(score, "LEADERBOARD_ID", success =>
            {
            });
        }


    }

    public void ShowUiLeaderboard()
    {
        // Retries sign-in only when the last attempt failed; the UI then opens only if isLogined
        // is already true when it is checked.
        if (PlayerPrefs.GetInt("cancelLogin", 0) ==  1)
        {
            SingIn();
        }

        if (isLogined)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID");
        }



    }

    public  void UnlockBallAchievement()
    {


        if (isLogined)
        {
            Social.ReportProgress("ACHIEVEMENT_UNLOCK_BALL_ID", 100.0f, (bool success) =>
            {
            });
        }





    }

    public  void UnlockAllBallsAchievement()
    {


        if (isLogined)
        {
            Social.ReportProgress("ACHIEVEMENT_ALL_BALLS_ID", 100.0f, (bool success) =>
            {
            });
        }





    }

    public  void Score10Achivement()
    {


        if (isLogined)
        {
            Social.ReportProgress("ACHIEVEMENT_SCORE_10_ID", 100.0f, (bool success) =>
            {
            });
        }


    }


    public  void Score50Achivement()
    {


        if (isLogined)
        {
            Social.ReportProgress("ACHIEVEMENT_SCORE_50_ID", 100.0f, (bool success) =>
            {
            });
        }


    }
    public  void Score100Achivement()
    {


        if (isLogined)
        {
            Social.ReportProgress("ACHIEVEMENT_SCORE_100_ID", 100.0f, (bool success) =>
            {
            });
        }


    }
    public  void Score150Achivement()
    {


        if (isLogined)
        {
            Social.ReportProgress("ACHIEVEMENT_SCORE_150_ID", 100.0f, (bool success) =>
            {
            });
        }


    }
    public  void Games100Achivement()
    {
        if (isLogined)
        {
            // Unlike the other achievements, which report 100% at once, this one advances by one
            // step per call.
            PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_GAMES_100_ID", 1, (bool success) =>
            {
                
            });
        }


    }

    public  void EasterEggAchivement()
    {
        if (isLogined)
        {
            Social.ReportProgress("ACHIEVEMENT_EASTER_EGG_ID", 100.0f, (bool success) =>
             {
             });
        }
    }
}
