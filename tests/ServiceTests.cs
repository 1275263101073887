/*
 * Covers ads, purchases, Google Play Games, sound and tips by driving their managers with
 * commands. It then reads fields on the library types, such as closeEarly, PayNextPurchaseInTest,
 * scores and leaderboardShown. Logged captures what the code writes to the console, so that log
 * lines can be asserted. Ad and tip tests depend on exact wait lengths to pin down when a reward
 * or tip arrives.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs and restores the old writer in
    /// finally, so a failing assert cannot leave output redirected.
    /// </summary>
    private static string Logged(Action action)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void ARewardedAdGivesRedSpiritHalfASecondLaterAndReloadsWhenClosed()
    {
        StartGame();
        // The reward comes half a second after the ad: none at 0.4 s, 20 red spirit by 0.6 s, with
        // a reward popup, one count at achiveList[4] and an immediate save.
        Run("call AdvertiseManager AdmobShow", "wait 0.4");
        Assert.Equal(0, Info.redSpirit);
        Run("wait 0.2");
        Assert.Equal(20, Info.redSpirit);
        Assert.Contains("RewardText: 20", Show());
        Assert.Equal(1, AchivementManager.Instance.achiveList[4]);
        Assert.Equal(20, Saved().redSpirit);
        Run("call RewardPopup ClosePopup", "call AdvertiseManager AdmobShow", "wait 0.6");
        Assert.Equal(40, Info.redSpirit);
        // With closeEarly the ad closes before its reward, so nothing is added; the ad is loaded
        // again on close, so the next show pays 20.
        RewardBasedVideoAd.Instance.closeEarly = true;
        Run("call RewardPopup ClosePopup", "call AdvertiseManager AdmobShow", "wait 0.6");
        Assert.Equal(40, Info.redSpirit);
        Run("call AdvertiseManager AdmobShow", "wait 0.6");
        Assert.Equal(60, Info.redSpirit);
    }

    [Fact]
    public void InterstitialAndUnityAdsPlayWhenLoaded()
    {
        StartGame();
        // Two calls log two shown ads, so the interstitial is loaded again after each show.
        Assert.Equal(2, Logged(() => Run("call AdvertiseManager ShowInterstitial", "call AdvertiseManager ShowInterstitial")).Split("Interstitial ad shown").Length - 1);
        // A Unity ad gives one rank-1 item and counts at achiveList[4] like the rewarded ad.
        Run("call AdvertiseManager AdsShow");
        Assert.Equal(1, Inventory.instance.items.Single().rank);
        Assert.Equal(1, AchivementManager.Instance.achiveList[4]);
    }

    [Fact]
    public void PurchasesAreRefusedUnlessPaid()
    {
        StartGame();
        // Without PayNextPurchaseInTest the purchase fails and restore is refused, so redSpirit
        // stays 0.
        string log = Logged(() => Run("call IAPManager BuyRedSpiritBigConsumable", "call IAPManager RestorePurchases"));
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'redspirit_4'", log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", log);
        Assert.Equal(0, Info.redSpirit);

        // packs[i] is the red spirit for buys[i], and the totals add up, e.g. after two buys 990 +
        // 1800 = 2790; each buy is saved at once.
        int[] packs = { 990, 1800, 3900, 24000 };
        string[] buys = { "BuyRedSpiritVerySmallConsumable", "BuyRedSpiritSmallConsumable", "BuyRedSpiritNormalConsumable", "BuyRedSpiritBigConsumable" };
        for (int i = 0; i < 4; i++)
        {
            UnityPurchasing.PayNextPurchaseInTest();
            Run("call IAPManager " + buys[i]);
            Assert.Equal(packs.Take(i + 1).Sum(), Info.redSpirit);
            Assert.Contains("RewardText: " + packs[i], Show());
            Assert.Equal(Info.redSpirit, Saved().redSpirit);
        }
        Assert.Contains("YOUR_ACHIEVEMENT_ID", PlayGamesPlatform.Instance.achievements.Keys);
    }

    [Fact]
    public void TheLeaderboardOpensAndGetsTheBattlePowerWhenItIsHigher()
    {
        StartSaved(data => { data.stageNum = 12; data.knightDamageLv = 3; data.healCoolTimeLv = 2; });
        var play = PlayGamesPlatform.Instance;
        // Login must leave Social.localUser authenticated before the leaderboard is used.
        Run("call GoogleManager LoginGPGS");
        Assert.True(Social.localUser.authenticated);
        Run("call GoogleManager ShowLeaderBoard");
        // The reported score is the battle power, written as 12 + 3 + 20 to go with the saved
        // stage 12, damage level 3 and heal level 2.
        Assert.Equal(12 + 3 + 20, play.scores["YOUR_LEADERBOARD_ID"]);
        Assert.Equal(1, play.leaderboardShown);
        // A stored 99 is higher than 35, so it is kept; the board is still shown a second time,
        // and OpenAchievement does not add to that count.
        play.scores["YOUR_LEADERBOARD_ID"] = 99;
        Run("call GoogleManager ShowLeaderBoard", "call PopupManager OpenAchievement");
        Assert.Equal((99L, 2), (play.scores["YOUR_LEADERBOARD_ID"], play.leaderboardShown));
    }

    [Fact]
    public void SoundsMusicAndTheSoundButton()
    {
        StartGame();
        var bgm = SoundManager.Instance.GetComponent<AudioSource>();
        Assert.True(bgm.isPlaying);
        Assert.Equal((SoundManager.Instance.mainBgm, 1f), (bgm.clip, bgm.volume));
        WaitFor(() => SoundManager.Instance.poolSound.Any(s => s.activeSelf));

        // Turning sound off swaps the button to the off sprite and stops every AudioSource; a
        // second later the music volume reads 0.
        Run("call GameController SoundOnOff");
        Assert.Equal(GameController.Instance.off, GameController.Instance.image.sprite);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying);
        Run("wait 1");
        Assert.Equal(0, bgm.volume);
        Run("call GameController SoundOnOff", "wait 0.1");
        Assert.Equal(GameController.Instance.on, GameController.Instance.image.sprite);
        Assert.True(bgm.isPlaying && bgm.volume == 1);

        // At stage 500 the knight dies; the death clip plays, an achievement is reported, and half
        // a second later the music is near half volume.
        Info.StageNum = 500;
        WaitFor(() => Knight.isDie);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), a => a.name.EndsWith("_KnightDead") && a.isPlaying);
        Assert.Contains("YOUR_ACHIEVEMENT_ID", PlayGamesPlatform.Instance.achievements.Keys);
        Run("wait 0.5");
        Assert.InRange(bgm.volume, 0.4f, 0.6f);
    }

    [Fact]
    public void TipsShowThirtySecondsInThenEveryTwoMinutes()
    {
        StartGame();
        var tip = GameTip.Instance.tipText;
        // The first tip appears between 29.9 and 30.1 seconds; clearing it by hand shows the next
        // one arrives 120 seconds after the first.
        Run("wait 29.9");
        Assert.Equal("", tip.text);
        Run("wait 0.2");
        Assert.Contains(tip.text, TextManager.TIP);
        tip.text = "";
        Run("wait 119.8");
        Assert.Equal("", tip.text);
        Run("wait 0.2");
        Assert.Contains(tip.text, TextManager.TIP);
    }
}
