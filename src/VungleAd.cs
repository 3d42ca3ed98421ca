/*
 * Wraps the ad SDK for one rewarded placement and survives scene loads. Start initializes the SDK
 * and subscribes the handlers. Once the SDK is initialized an ad is requested, and the playable
 * event records the result in isLoadFinished, isFailed and isLoading. ShowRewardAd plays the ad
 * when one is available and GameButton.isPlayed is set; otherwise it warns according to that
 * state. A finished ad is requested again, and a fully watched one shows the Tip panel's children
 * and hides all of UI's children except CloseTip.
 */
using UnityEngine;
using UnityEngine.UI;


public class VungleAd : MonoBehaviour
{
    public static VungleAd instance;
    private string appID = "YOUR_VUNGLE_APP_ID";
    private string placementID = "YOUR_VUNGLE_PLACEMENT_ID";

    public bool isInitialized = false;
    public bool isFailed = false;
    public bool isLoadFinished = false;


    /// <summary>
    /// Starts true, so a request made before the first result reports Loading.
    /// </summary>
    public bool isLoading = true;

    /// <summary>
    /// Set when the player asks for an ad, so the next availability result is reported in a warning
    /// window; cleared once reported or when the ad plays.
    /// </summary>
    public bool isBtnAd = false;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {

        DontDestroyOnLoad(gameObject);

        Vungle.init(appID);
        initializeEventHandlers();


    }


    private void initializeEventHandlers()
    {
        // The SDK's events outlive this object: handlers of one destroyed on the way back to the
        // menu stay subscribed, so only the current instance answers.
        Vungle.adPlayableEvent += (string placementID, bool adPlayable) =>
        {
            if (instance != this)
            {
                return;
            }
            

            if (placementID == "YOUR_VUNGLE_PLACEMENT_ID")
            {
                if (adPlayable)
                {
                    if (isBtnAd)
                    {
                        MyGameManager.instance.WarnWindow("LoadFinish");
                        isBtnAd = false;
                    }
                    isLoadFinished = true;
                    isLoading = false;
                    isFailed = false;
                }
                else if (!adPlayable)
                {
                    if (isBtnAd)
                    {
                        MyGameManager.instance.WarnWindow("LoadFailed");
                        isBtnAd = false;
                    }
                    isLoadFinished = false;
                    isFailed = true;
                    isLoading = false;

                }
            }
        };
        Vungle.onAdStartedEvent += (string placementID) =>
        {

        };
        Vungle.onAdFinishedEvent += (string placementID, AdFinishedEventArgs args) =>
        {
            if (instance != this)
            {
                return;
            }
            // A new ad is requested after every finish, whether it was watched fully or not.
            LoadRewardAd(placementID);


            if (args.IsCompletedView)
            {
                foreach (Transform tf in GameObject.Find("Tip").transform)
                {
                    tf.gameObject.SetActive(true);
                }

                foreach (Transform tf in GameObject.Find("UI").transform)
                {
                    if (tf.gameObject.name == "CloseTip")
                    {
                        tf.gameObject.SetActive(true);
                    }
                    else
                    {
                        tf.gameObject.SetActive(false);
                    }
                }
            }
        };
        Vungle.onLogEvent += (string log) =>
        {

        };
        Vungle.onInitializeEvent += () =>
        {
            if (instance != this)
            {
                return;
            }
            isInitialized = true;
            LoadRewardAd(placementID);

        };
    }


    public void LoadRewardAd(string adUnitId)
    {
        Vungle.loadAd(adUnitId);
        isFailed = false;
        isLoading = true;
        isFailed = false;
    }

    public void ShowRewardAd()
    {
        isBtnAd = true;
        if (isInitialized)
        {
        // If the SDK reports no ad while neither warning state matches, for example after a
        // playable result, nothing is shown.
        if (Vungle.isAdvertAvailable(placementID))
        {
            // GameButton.isPlayed must be set for the ad to play; it is cleared here, so one
            // setting allows one ad.
            if (GameButton.isPlayed)
            {
                GameButton.isPlayed = false;
                isBtnAd = false;
                Vungle.playAd(placementID);
            }

        }
        else if (!Vungle.isAdvertAvailable(placementID) && isFailed && !isLoading)
        {
            MyGameManager.instance.WarnWindow("LoadFailed");
            LoadRewardAd(placementID);
        }
        else if (!Vungle.isAdvertAvailable(placementID) && !isFailed && isLoading)
        {
            MyGameManager.instance.WarnWindow("Loading");
        }
        }else
        {
            MyGameManager.instance.WarnWindow("LoadFailed");
            Vungle.init(appID);
        }
    }

}
