using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    private GameManager gameManager;

    private bool r;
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

    void HandleAds(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                r = true;
                break;
            case ShowResult.Skipped:
                r = false;
                break;
            case ShowResult.Failed:
                r = false;
                break;
            default:
                break;
        }
        gameManager.rewardAd = r;
    }
}
