/*
 * Persistent Unity component that connects rewarded-video ads from HeyzapHandler to game code and
 * to a pair of popups. Awake subscribes to HeyzapHandler events and preloads a video. The
 * availability callback sets a flag that RewardVideoPlay reads to choose which popup to show.
 * CloseAndPlayAdVideo hides that popup and asks HeyzapHandler to play the ad, and a completed
 * video invokes OnVideoComplete.
 */
using UnityEngine;

public class RewardAdsManager : MonoBehaviour
{

    /// <summary>
    /// Holds the first RewardAdsManager to run Awake; later instances leave it unchanged.
    /// </summary>
    public static RewardAdsManager Instance;
    public System.Action OnVideoComplete;
    public System.Action OnVideoFailed;

    public GameObject[] AdPopups;
	public GameObject blockScreen;
    GameObject ActivePopup;

    /// <summary>
    /// Set true by the availability callback and cleared after each show request, so
    /// RewardVideoPlay offers the ad popup only once a new video has loaded.
    /// </summary>
    bool isVideoAvailable;
	// Use this for initialization
	private void Awake ()
    {
        if(Instance == null)
        {
            Instance = this;
        }
        // Removing the handlers before adding them means they are attached only once, even if this
        // object was already subscribed.
        AdDisable();
        AdEnable();
        DontDestroyOnLoad(gameObject);
        // When more than one object tagged RewardManager exists, this instance removes its
        // handlers and destroys its own GameObject.
        var otherObjects = GameObject.FindGameObjectsWithTag("RewardManager");
        if (otherObjects.Length > 1)
        {
            for (int i = 0; i < otherObjects.Length; i++)
            {
                if (i != 0)
                {
                    AdDisable();
                    Destroy(gameObject);
                }
            }
        }
    }

    private void AdEnable()
    {
        if(HeyzapHandler.Instance != null)
        {
            HeyzapHandler.Instance.OnRewardedVideoAdResultComplete += RewardedVideoAdResultComplete;
            HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete += RewardedVideoAdResultIncomplete;
            HeyzapHandler.Instance.OnRewardedVideoAdAvailable += RewardedVideoAdAvailable;
            HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed += RewardedVideoAdFetchFailed;
            HeyzapHandler.Instance.OnRewardedVideoAdShowFailed += RewardedVideoAdShowFailed;
            HeyzapHandler.Instance.PreloadRewardedVideoAd();
        }
    }

    private void AdDisable()
    {
        if(HeyzapHandler.Instance != null)
        {
            HeyzapHandler.Instance.OnRewardedVideoAdResultComplete -= RewardedVideoAdResultComplete;
            HeyzapHandler.Instance.OnRewardedVideoAdResultIncomplete -= RewardedVideoAdResultIncomplete;
            HeyzapHandler.Instance.OnRewardedVideoAdAvailable -= RewardedVideoAdAvailable;
            HeyzapHandler.Instance.OnRewardedVideoAdFetchFailed -= RewardedVideoAdFetchFailed;
            HeyzapHandler.Instance.OnRewardedVideoAdShowFailed -= RewardedVideoAdShowFailed;
        }
    }
    public void RewardVideoPlay()
    {
        if (isVideoAvailable)
        {
            blockScreen.SetActive(true);
            // AdPopups[0] is shown when a video is ready and AdPopups[1] otherwise, so the array
            // needs at least two entries; ActivePopup records which one CloseRewardAdPopup hides.
            ActivePopup = AdPopups[0];
            AdPopups[0].SetActive(true);
        }
        else
        {
            ActivePopup = AdPopups[1];
			blockScreen.SetActive(true);
			AdPopups[1].SetActive(true);
        }
    }

    public void CloseRewardAdPopup()
    {
        blockScreen.SetActive(false);
        // ActivePopup is set only in RewardVideoPlay, so calling this before RewardVideoPlay
        // leaves it null.
        ActivePopup.SetActive(false);
    }

    public void CloseAndPlayAdVideo()
    {
        CloseRewardAdPopup();
        ShowRewardedAd();
    }

    void ShowRewardedAd()
    {
        Debug.Log("RewardAd - ShowRewardedAd - Begin");
        if (HeyzapHandler.Instance == null)
        {
            Debug.Log("RewardAd - ShowRewardedAd - HeyzapHandler Instance = null");
            return;
        }
        Debug.Log("RewardAd - ShowRewardedAd - End");
        HeyzapHandler.Instance.ShowRewardedVideoAds();
        // Cleared right after requesting a show; the next availability event sets it again.
        isVideoAvailable = false;
    }

    public bool IsAvailable()
    {
        // Asks HeyzapHandler directly rather than reading isVideoAvailable, and returns false when
        // no handler exists.
        return HeyzapHandler.Instance != null ? 
            HeyzapHandler.Instance.IsRewardedVideoAvailable() : false;
    }
    #region Rewarded Video
    // called when rewarded video is completed
    private void RewardedVideoAdResultComplete(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultComplete - adTag " + adTag);
        // The reward callback runs only when game code has assigned OnVideoComplete.
        if (OnVideoComplete != null)
        {
            OnVideoComplete();
        }
    }

    // called when rewarded video is NOT completed
    private void RewardedVideoAdResultIncomplete(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdResultIncomplete - adTag " + adTag);
    }

    // called when Rewarded Video is available
    private void RewardedVideoAdAvailable(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdAvailable - adTag " + adTag);
        isVideoAvailable = true;
    }

    // called when Rewarded Video failed to fetch a Rewarded Video ad.
    private void RewardedVideoAdFetchFailed(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdFetchFailed - adTag " + adTag);
    }

    // called when Rewarded Video failed to show
    private void RewardedVideoAdShowFailed(string adTag)
    {
        Debug.Log("RewardAd - RewardedVideoAdShowFailed - adTag " + adTag);
    }
    #endregion
}
