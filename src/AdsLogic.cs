/*
 * Shows a Unity Ads placement and tells whichever game screen is open about it: ShowAd looks up
 * GameLogic, falling back to MenuLogic when none exists, readies it, and passes HandleShowResult
 * as the callback, which reuses those cached lookups to finish the ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsLogic : MonoBehaviour
{
    public string placementId;
    GameLogic gameLogic;
    MenuLogic menuLogic;

    /// <summary>
    /// Hides the buttons or menu while the ad shows; a "rewardedVideo" watched to the end continues
    /// the run.
    /// </summary>
    public void ShowAd()
    {
        gameLogic = FindObjectOfType<GameLogic>();
        menuLogic = FindObjectOfType<MenuLogic>();
        if (gameLogic != null)
        {
            gameLogic.readyAd();
        }
        else
        {
            menuLogic.readyAd();
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (gameLogic != null)
        {
            gameLogic.finishAd();
            // Skipped or failed ads, and other placements, only finish the ad without resuming.
            if (placementId == "rewardedVideo" && result == ShowResult.Finished)
            {
                gameLogic.resumeGameAd();
            }
        }
        else
        {
            menuLogic.finishAd();
        }
    }
}
