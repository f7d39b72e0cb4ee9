using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos: a video watched to the end gives rewardGems.
/// </summary>
public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Main screen openings counted this session; MainUI offers a video on some of them.
    /// </summary>
    public static int ADTime = 0;

    public int rewardGems = 10;

    const string REWARD_PLACEMENT = "rewardedVideo";

    /// <summary>
    /// Returns false when no video is ready to show.
    /// </summary>
    public bool ShowRewardVideo()
    {
        if (!Advertisement.IsReady(REWARD_PLACEMENT))
        {
            return false;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(REWARD_PLACEMENT, options);
        return true;
    }

    public bool HasCachedRewardVideo()
    {
        return Advertisement.IsReady(REWARD_PLACEMENT);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            PlayData.AddGems(rewardGems);
        }
    }
}
