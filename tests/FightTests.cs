using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
    [Fact]
    public void StartPlaysTheStoryThenLoadsTheGameScene()
    {
        Session.Start(folder);
        Session.Wait(0.05f);
        string typing = Show();
        Assert.Contains("DialogNameText: Knight", typing);
        Assert.Contains("DialogText: Wh", typing);
        Assert.DoesNotContain("DialogText: Where am I?", typing);
        Session.Wait(0.5f);
        Assert.Contains("DialogText: Where am I?", Show());
        Run("call DialogManager DisplayNextSentence", "wait 1");
        Assert.Contains("DialogText: Time to hunt.", Show());
        Run("call DialogManager DisplayNextSentence", "wait 0.1");

        Assert.True(File.Exists(SavePath));
        string screen = Show();
        Assert.Contains("TutorialText: " + TextManager.TUTORIAL_1[0], screen);
        Assert.Contains("TutorialPanel [Tutorial]", screen);
        Assert.Contains("Knight [Run]", screen);
        Assert.NotNull(GameController.Instance.healer);
        Assert.True(GameObject.Find("GoogleManager") && GameObject.Find("AdvertiseManager"));
        float x = Knight.transform.position.x;
        Session.Wait(1);
        Assert.True(Knight.transform.position.x > x);
        Assert.True(GetBanner().isShown);
    }

    private static GoogleMobileAds.Api.BannerView GetBanner() =>
        (GoogleMobileAds.Api.BannerView)typeof(AdvertiseManager).GetField("mBannerView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(AdvertiseManager.Instance);
}
