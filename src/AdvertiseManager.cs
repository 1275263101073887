using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class AdvertiseManager : MonoBehaviour
{
    InterstitialAd mInterstitial = null;
    BannerView mBannerView = null;
    RewardBasedVideoAd rewardBasedVideo = null;
    AdRequest request = null;
    
    ShowOptions showOptions = new ShowOptions();
    static AdvertiseManager instance = null;
    public static AdvertiseManager Instance
    {
        get { return instance; }
    }
    private void Awake()
    {
        // Whichever instance wakes last becomes Instance.
        instance = this;

        DontDestroyOnLoad(this);
    }
    // Start is called before the first frame update
    void Start()
    {
  
        Screen.SetResolution(720, 1280, true);

        //admob advertisement
        mBannerView = new BannerView("ADMOB_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Top);
        mInterstitial = new InterstitialAd("ADMOB_INTERSTITIAL_AD_UNIT_ID");
        // The interstitial is reloaded each time it closes, because ShowInterstitial only shows a
        // loaded ad.
        mInterstitial.OnAdClosed += CloseCallBack; // 위 delegate와 같이 전면광고의 delegate 정의

        rewardBasedVideo = RewardBasedVideoAd.Instance;

        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        AdRequest rewardRequest = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(rewardRequest, "ADMOB_REWARDED_AD_UNIT_ID"); //보상광고 로드

        request = new AdRequest.Builder().Build();
        mInterstitial.LoadAd(request); // 전면광고 로드
        mBannerView.LoadAd(request); // 배너광고 로드
    

        //unity advertisement
        Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
        showOptions.resultCallback = OnAdsShowResultCallBack;
    }

    public void AdmobShow()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    //배너 광고
    public void OnBannerShow()
    {
        // The string must match the coroutine name BannerADShow exactly, or the banner never
        // shows.
        StartCoroutine("BannerADShow"); //배너 광고는 바로 띄워지는 문제 때문에 0.5초정도 간격을 둠
    }
    IEnumerator BannerADShow()
    {
        yield return new WaitForSeconds(0.5f);

        mBannerView.Show();
    }

    //전면 광고
    public void ShowInterstitial()
    {
        if (mInterstitial.IsLoaded())
        {
            mInterstitial.Show();
        }
    }
    //전면 광고가 닫히면 다시 로드하기
    public void CloseCallBack(object sender, System.EventArgs args)
    {
        AdRequest request = new AdRequest.Builder().Build();
        mInterstitial.LoadAd(request);
    }

    //리워드(보상) 광고 받았을때
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        StartCoroutine(AdmobReward());

    }
    //리워드(보상) 광고가 닫혔을 때
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received.");
        // Every closed video, rewarded or not, loads the next ad, because AdmobShow does nothing
        // while no ad is loaded.
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), "ADMOB_REWARDED_AD_UNIT_ID");
    }

    IEnumerator AdmobReward()
    {
        yield return new WaitForSeconds(0.5f);
        // Both the AdMob reward and a finished Unity ad add to achiveList[4], so that one counter
        // tracks rewarded views from both networks.
        AchivementManager.Instance.achiveList[4]++;
        GameController.Instance.GainRedSpirit(20);
        PopupManager.Instance.showReward.GainReward(PopupManager.Instance.redSprite, 20);
        DataManager.Instance.SaveGameData();
        yield return null;
    }

    //유니티 광고

    void OnAdsShowResultCallBack(ShowResult result)
    {
        // Only a fully watched ad grants the box; skipped or failed views give nothing.
        if(result == ShowResult.Finished)
        {
            AchivementManager.Instance.achiveList[4]++;
            PopupManager.Instance.ShowPullOutRandomBoxPopup(1);
        }
    }
    public void AdsShow()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", showOptions);
        }
    }
}
