using UnityEngine;
using UnityEngine.Advertisements;

public class unityads : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Shows the ad only if the placement is ready. Otherwise the call does nothing, with no retry.
    /// </summary>
    public void ShowNormalAd()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");
        }
    }
    /// <summary>
    /// The same rule applies to the "rewardedVideo" placement.
    /// </summary>
    public void ShowRewardAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");
        }
    }


    // Update is called once per frame
    void Update()
    {

    }
}
