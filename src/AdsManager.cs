using UnityEngine;
using GoogleMobileAds.Api;
using AudienceNetwork;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Persistent ad front end. Audience Network is tried first for the banner and the interstitial,
/// and the AdMob counterparts load only from their failure callbacks. Rewarded video is AdMob only.
/// </summary>
public class AdsManager : MonoBehaviour
{
    // Admob
    private BannerView bannerView;
    private GoogleMobileAds.Api.InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;

    // Facebook
    private AdView bannerViewFacebook;
    private AudienceNetwork.InterstitialAd interstitialFacebook;
  
    // Check what is displaying
    private Boolean showingAdmob;

    public int banners;
    public int inters;

    public String[] banners_str;
    public String[] inters_str;

    private string bannerId = "YOUR_ADMOB_BANNER_ID";
    private string interstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    private string videoId = "YOUR_ADMOB_REWARDED_VIDEO_ID";
    private string fullId = "YOUR_ADMOB_APP_ID";

    private string bannerTestId = "ca-app-pub-3940256099942544/6300978111";
    private string interstitialTestId = "ca-app-pub-3940256099942544/1033173712";
    private string videoTestId = "ca-app-pub-3940256099942544/5224354917";
    private string fullTestId = "ca-app-pub-3940256099942544/2247696110";

    private string bannerFBId = "YOUR_FB_BANNER_PLACEMENT_ID";
    private string interstitialFBId = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";

    private GameObject GSD;
    #region SINGLETON PATTERN
    public static AdsManager Instance { get; set; }
    void Awake()
    {
        // Every Awake overwrites Instance, so other scripts always reach the most recently
        // awakened AdsManager.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    #endregion

    void Start()
    {
        // RewardBasedVideoAd.Instance is one shared object. Each handler added below stays
        // attached for as long as that object lives.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Only the Audience Network banner and interstitial are requested here. The AdMob ones are
        // requested later, inside the failure delegates.
        this.RequestBannerFacebook();
        this.RequestInterstitialFacebook();
        this.RequestRewardBasedVideo();
    }

    /// <summary>
    /// Needs a GameObject named "GSD" with a GlobalStateData. Its banners_str and inters_str must
    /// hold at least banners and inters entries, or the copy loops go out of range.
    /// </summary>
    public void loadCrossadSystemData()
    {
        GSD = GameObject.Find("GSD");
        GlobalStateData script = GSD.GetComponent<GlobalStateData>();
        banners = script.banners;
        banners_str = new String[banners];
        for (int i = 0; i < banners; i++)
        {
            banners_str[i] = script.banners_str[i];
        }
        inters = script.inters;
        inters_str = new String[inters];
        for (int i = 0; i < inters; i++)
        {
            inters_str[i] = script.inters_str[i];
        }
    }

    public void RequestBannerFacebook()
    {
        // Create a banner's instance

        bannerViewFacebook = new AdView(bannerFBId, AudienceNetwork.AdSize.BANNER_HEIGHT_50);

        // Registrarlo en el método por si hay algún error (lanza la alternativa de Admob)

        bannerViewFacebook.Register(this.gameObject);
        // On a load error the AdMob banner is requested as a fallback, placed at the bottom as a
        // SmartBanner.
        bannerViewFacebook.adViewDidFailWithError = delegate (string error)
        {
            Debug.Log("Error cargando banner de FB");
            this.RequestBanner();
        };

        bannerViewFacebook.LoadAd();
    }

    public void RequestInterstitialFacebook()
    {
        // Create an interstitial's instance
        if (interstitialFacebook != null) interstitialFacebook.Dispose();
        interstitialFacebook = new AudienceNetwork.InterstitialAd(interstitialFBId);

        // Registrarlo en el método por si hay algún error (lanza la alternativa de Admob)

        interstitialFacebook.Register(this.gameObject);

        // A fresh load clears AdController.InterstitialShown. A close sets it and requests the
        // next interstitial at once, so one is always loading after the first close.
        interstitialFacebook.InterstitialAdDidLoad = delegate ()
        {
            AdController.InterstitialShown = false;
        };

        // After a failure showingAdmob stays true, so ShowInterstitialFacebook routes to AdMob
        // until an AdMob interstitial is actually shown.
        interstitialFacebook.InterstitialAdDidFailWithError = delegate (string error)
        {
            Debug.Log("Error cargando interstital de FB");
            this.RequestInterstitial();
            this.showingAdmob = true;
        };
        interstitialFacebook.interstitialAdDidClose = delegate ()
        {
            AdController.InterstitialShown = true;
            this.RequestInterstitialFacebook();
        };

        interstitialFacebook.LoadAd();
    }

    /// <summary>
    /// Which network shows depends only on showingAdmob, not on which interstitial is loaded.
    /// </summary>
    public void ShowInterstitialFacebook()
    {
        if (!this.showingAdmob)
        {
            interstitialFacebook.Show();
        }
        else
        {
            ShowInterstitial();
        }
    }

    public void RequestBanner()
    {

        string adUnitId = bannerId;

        bannerView = new BannerView(adUnitId, GoogleMobileAds.Api.AdSize.SmartBanner, AdPosition.Bottom);
        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is shown.
        bannerView.OnAdOpening += HandleAdOpened;
        // Called when the ad is closed.
        bannerView.OnAdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        bannerView.LoadAd(createAdRequest());
    }

    public void RequestInterstitial()
    {
        string adUnitId = interstitialId;
        // The previous AdMob interstitial is destroyed before its reference is replaced, so at
        // most one is alive here.
        if (interstitial != null) interstitial.Destroy();
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load the interstitial with the request.
        interstitial.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Plain request with no test devices, keywords or targeting.
    /// </summary>
    public AdRequest createAdRequest()
    {
        return new AdRequest.Builder().Build();
    }


    public void RequestRewardBasedVideo()
    {
        string adUnitId = videoId;

        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(createAdRequest(), adUnitId);
    }

    public void ShowInterstitial()
    {
        // If AdMob has nothing loaded, nothing is shown and showingAdmob stays true, so the next
        // call tries AdMob again.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            // Cleared only after a real AdMob show, handing the next show back to Audience
            // Network.
            this.showingAdmob = false;
        }
    }


    public void ShowRewardBasedVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    /// <summary>
    /// The flag is set only when the interstitial closes in SplashScene.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (SceneManager.GetActiveScene().name.Equals("SplashScene"))
        {
            AdController.InterstitialShown = true;
        }
        
        // The next interstitial is always requested from Audience Network, even after an AdMob one
        // closes, which restarts the primary/fallback cycle.
        this.RequestInterstitialFacebook(); 
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region RewardBasedVideo callback handlers
    
    //Called when an ad request has successfully loaded.
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received.");
    }
    //Called when an ad request failed to load.
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Retries as soon as a load fails, keeping one rewarded video pending.
        this.RequestRewardBasedVideo();
    }
    //Called when an ad is shown.
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }
    //Called when the ad starts to play.
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }
    //Called when the ad is closed.
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // CLAVE !! Evita que se cobre la segunda vez
        if (SceneManager.GetActiveScene().name.Equals("GameScene"))
        {
            // CloseVideo runs only when the video closes in GameScene. Other scenes skip it.
            ScoreManager.CloseVideo();
        }

        // Reloads right after closing so the next ShowRewardBasedVideo finds a loaded video.
        this.RequestRewardBasedVideo();
    }

    //Called when the user should be rewarded for watching a video.
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {

        // The reward depends on the active scene. GameScene calls ScoreManager.RewardVideo,
        // StoreScene adds 60 coins, and any other scene gives nothing.
        if (SceneManager.GetActiveScene().name.Equals("GameScene"))
        {
            
            ScoreManager.RewardVideo();
            
        } else if(SceneManager.GetActiveScene().name.Equals("StoreScene"))
        {
            CoinsController.AddCoin(60);
        }

    }
    //Called when the ad click caused the user to leave the application.
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
    }

    #endregion

}
