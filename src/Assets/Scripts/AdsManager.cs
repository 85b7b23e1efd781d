/*
 * Shows Unity Ads placements: a plain video, or a rewarded video whose result goes back to
 * GameManager through its rewardAd flag. Either call does nothing when its placement isn't ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    private GameManager gameManager;

    private bool rewarded;
    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
    }

    //For Ads Video
    public void AdsVideo()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }
    //For Ads Reward
    public void AdsRewardedVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = HandleAds });
        }
    }

    /// <summary>
    /// Only a finished video leaves rewardAd true. Skipped or failed ones write false, and any
    /// other result writes the previous value again.
    /// </summary>
    void HandleAds(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                rewarded = true;
                break;
            case ShowResult.Skipped:
                rewarded = false;
                break;
            case ShowResult.Failed:
                rewarded = false;
                break;
            default:
                break;
        }
        gameManager.rewardAd = rewarded;
    }
}
