/*
 * Covers the opening story leading into the game scene, how Run reports bad commands, and the
 * fight loop. The fight loop tests check kill rewards, the boss and stage change, the tap-attack
 * lock and knight death. FightLoopTests reads achievement slot 11 as the count of tap attacks and
 * reads animator trigger lists to see which animations ran.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : GameTest
{
    [Fact]
    public void StartPlaysTheStoryThenLoadsTheGameScene()
    {
        // Starts the session directly instead of through StartGame, so the story scene is seen
        // before the game scene replaces it.
        Session.Start(folder);
        // After 0.05 s the first line is only partly typed, and after a further 0.5 s it is
        // complete.
        Session.Wait(0.05f);
        string typing = Show();
        Assert.Contains("DialogNameText: Knight", typing);
        Assert.Contains("DialogText: Wh", typing);
        Assert.DoesNotContain("DialogText: Where am I?", typing);
        Session.Wait(0.5f);
        Assert.Contains("DialogText: Where am I?", Show());
        Run("call DialogManager DisplayNextSentence", "wait 1");
        Assert.Contains("DialogText: Time to hunt.", Show());
        // The second DisplayNextSentence ends the story. Within 0.1 s, the save file exists, the
        // game scene is built, and the story scene's object is gone while the Google and advert
        // managers remain.
        Run("call DialogManager DisplayNextSentence", "wait 0.1");

        Assert.True(File.Exists(SavePath));
        string screen = Show();
        Assert.Contains("TutorialText: " + TextManager.TUTORIAL_1[0], screen);
        Assert.Contains("TutorialPanel [Tutorial]", screen);
        Assert.Contains("Knight [Run]", screen);
        Assert.NotNull(GameController.Instance.healer);
        Assert.True(GameObject.Find("GoogleManager") && GameObject.Find("AdvertiseManager"));
        Assert.False(GameObject.Find("StoryScene"));
        Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
        // The knight runs right on its own once the game scene starts.
        float x = Knight.transform.position.x;
        Session.Wait(1);
        Assert.True(Knight.transform.position.x > x);
        Assert.True(GetBanner().isShown);
    }

    [Fact]
    public void AMistypedNumberPrintsTheHelpAndTheGameGoesOn()
    {
        StartGame();
        // A number that cannot be parsed returns the help text rather than stopping the session.
        Assert.Contains(Session.Help, Run("wait x"));
        // The error names the method, the argument count and the class searched.
        Assert.Contains("no ClickSlot with 1 argument(s) on InventoryUI", Run("call InventoryUI ClickSlot x"));
    }

    /// <summary>
    /// Reads AdvertiseManager's private banner field by reflection, because the test needs to know
    /// whether the banner was shown.
    /// </summary>
    private static GoogleMobileAds.Api.BannerView GetBanner() =>
        (GoogleMobileAds.Api.BannerView)typeof(AdvertiseManager).GetField("mBannerView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(AdvertiseManager.Instance);
}

public class FightLoopTests : GameTest
{
    [Fact]
    public void KillsGiveGoldAndTheBossMovesToTheNextStage()
    {
        StartGame();
        WaitFor(() => MonsterSpawnManager.Instance.monster != null);
        // Waits until the knight has attacked and hurt the first monster; the kill that follows
        // moves to step 2 and gives 5 gold.
        WaitFor(() => HudManager.Instance.monsterHpBar.fillAmount < 1 && Knight.GetComponent<Animator>().triggers.Contains("Attack"));
        WaitFor(() => Info.StageStepNum == 2);
        Assert.Equal(5, Info.gold);
        Assert.Contains("CoinText: + 5", Show());
        Assert.True(HudManager.Instance.knightHpBar.fillAmount < 1);

        // Step 10 is the boss, reached within 120 s, and it switches the music to the boss track.
        WaitFor(() => Info.StageStepNum == 10, 120);
        var bgm = SoundManager.Instance.GetComponent<AudioSource>();
        Assert.Equal(SoundManager.Instance.bossBgm, bgm.clip);
        WaitFor(() => Info.StageNum == 2);
        Assert.Contains("OpenPopup", PopupManager.Instance.bossClearRewardPopup.triggers);
        Assert.Contains("BossClearGoldText: 50", Show());
        // The reward popup closes between 4.8 and 5 s after stage 2 begins, and the stage loading
        // text then shows.
        Session.Wait(4.8f);
        Assert.DoesNotContain("ClosePopup", PopupManager.Instance.bossClearRewardPopup.triggers);
        Session.Wait(0.2f);
        Assert.Contains("ClosePopup", PopupManager.Instance.bossClearRewardPopup.triggers);
        Assert.Contains("LoadStageText: Stage 2", Show());
        // Two seconds later, the stage 2 background has replaced stage 1's and the new stage
        // number is saved.
        Session.Wait(2);
        Assert.True(GameObject.Find("Background2(Clone)"));
        Assert.False(GameObject.Find("Background1(Clone)"));
        Assert.True(GameController.Instance.isMoveGame);
        Assert.Contains("\"stageNum\": 2", File.ReadAllText(SavePath));
    }

    [Fact]
    public void TapAttacksAtOnceButNotFasterThanTheLockNorWhileBlocked()
    {
        StartGame();
        var attacks = Knight.GetComponent<Animator>().triggers;
        // A tap before any monster exists does not attack.
        Run("tap");
        Assert.DoesNotContain("Attack", attacks);
        WaitFor(() => MonsterSpawnManager.Instance.monster != null);
        int before = AchivementManager.Instance.achiveList[11];
        Run("tap");
        Assert.Equal(before + 1, AchivementManager.Instance.achiveList[11]);
        // Four immediate taps add at most one attack, because of the attack lock.
        Run("tap", "tap", "tap", "tap");
        Assert.InRange(AchivementManager.Instance.achiveList[11], before + 1, before + 2);
        Run("wait 0.1", "tap");
        before = AchivementManager.Instance.achiveList[11];
        // A tap 0.1 s after the previous one counts again, so the lock lasts no longer than that.
        Run("wait 0.1", "tap");
        Assert.Equal(before + 1, AchivementManager.Instance.achiveList[11]);
        // While a popup is open, taps do not attack.
        GameController.Instance.isPopup = true;
        Run("wait 0.1", "tap");
        Assert.Equal(before + 1, AchivementManager.Instance.achiveList[11]);
    }

    [Fact]
    public void KnightDeathRestartsTheStageWithoutReward()
    {
        // At stage 5 the knight dies within 120 s and past the first step.
        StartSaved(data => data.stageNum = 5);
        WaitFor(() => Knight.isDie, 120);
        Assert.True(Info.StageStepNum > 1);
        double gold = Info.gold;
        // The monster is removed within 0.1 s of death, and the revive restores step 1 and full HP
        // without taking or giving gold.
        Session.Wait(0.1f);
        Assert.Null(MonsterSpawnManager.Instance.monster);
        WaitFor(() => !Knight.isDie);
        Assert.Equal(gold, Info.gold);
        Assert.Equal(1, Info.StageStepNum);
        Assert.Contains("HudText: 100 / 100", Show());
        // The next monster comes between 2.9 and 3.2 s after the revive is seen.
        Session.Wait(2.9f);
        Assert.Null(MonsterSpawnManager.Instance.monster);
        WaitFor(() => MonsterSpawnManager.Instance.monster != null, 0.3f);
    }
}
