/*
 * Exercises the hunt feature through its public commands, starting from a save edited to own some
 * bosses. Each test opens a line with HuntLine#.OpenDocument and picks a boss with
 * MonsterDocument#.ShowDocument. It then reads HuntingManager, PopupManager and DocumentManager to
 * check the document covers, line pictures and countdown bars. Countdown checks depend on game
 * time, which passes through Run("wait ...") or WaitFor.
 */
using UnityEngine;
using Xunit;

public class HuntTests : GameTest
{
    private static HuntingManager Hunting => HuntingManager.Instance;
    private static PopupManager Popups => PopupManager.Instance;
    private static System.Collections.Generic.List<BossDataInfo> Bosses => DocumentManager.Instance.BossDataInfoList;

    [Fact]
    public void TheDocumentShowsCapturedBossesAndPutsThemOnTheChosenLine()
    {
        // haveBossIndex 2 leaves the first two bosses uncovered in the document, so the covers
        // read (false, false, true) below and the third boss stays locked.
        StartSaved(data => data.haveBossIndex = 2);
        // With the quit popup open, ShowHuntPopup is refused, as the next assert checks; after
        // EndQuitPopup the same call opens it.
        Run("call PopupManager ShowQuitPopup", "call PopupManager ShowHuntPopup");
        Assert.False(Popups.huntAnimator.GetBool("IsPopup"));
        Run("call PopupManager EndQuitPopup", "call PopupManager ShowHuntPopup", "call HuntLine1 OpenDocument");
        Assert.True(Popups.huntAnimator.GetBool("IsPopup") && Popups.documentAnimator.GetBool("IsPopup"));
        var covers = DocumentManager.Instance.coverBlack;
        Assert.Equal((false, false, true), (covers[0].enabled, covers[1].enabled, covers[2].enabled));

        // Boss 2 is still covered: its name, text and picture are shown, but it is not put on a
        // hunting line.
        Run("call MonsterDocument2 ShowDocument");
        Assert.Contains("MonsterDocuNameText: " + TextManager.MONSTER_NAME[2], Show());
        Assert.Contains("MonsterDocuSubscriptText: " + TextManager.MONSTER_SBSCRIPTION[2], Show());
        Assert.Equal(Popups.docuSprite[2], Popups.monsterDocuImage.sprite);
        Assert.False(Bosses[2].isHunting);

        Run("call MonsterDocument1 ShowDocument");
        Assert.Equal(1, Hunting.bossIndex[1]);
        Assert.True(Bosses[1].isHunting && DocumentManager.Instance.nowHunting[1].enabled);
        // Choosing boss 0 on the same line replaces boss 1: the line's bossIndex becomes 0 and
        // boss 1 is no longer hunting.
        Run("call MonsterDocument0 ShowDocument");
        Assert.Equal((0, true, false), (Hunting.bossIndex[1], Bosses[0].isHunting, Bosses[1].isHunting));
        Assert.Equal(Popups.docuSprite[0], Hunting.huntFloor[1].bossImages.sprite);
        Run("wait 15");
        // Half the bar after 15 seconds fits a countdown of about 30 seconds that started when the
        // boss was picked.
        Assert.InRange(Hunting.huntFloor[1].progressTime.fillAmount, 0.45f, 0.55f);
        Run("call HuntLine0 OpenDocument", "call MonsterDocument0 ShowDocument");
        Assert.False(Hunting.huntFloor[0].bossImages.enabled);

        Run("call PopupManager EndDocumentPopup", "call PopupManager EndHuntPopup");
        Assert.False(Popups.documentAnimator.GetBool("IsPopup") || Popups.huntAnimator.GetBool("IsPopup"));
        // ShowMonsterDocumentPopup opens the hunt popup even while the quit popup is open, unlike
        // ShowHuntPopup above.
        Run("call PopupManager ShowQuitPopup", "call PopupManager ShowMonsterDocumentPopup");
        Assert.True(Popups.huntAnimator.GetBool("IsPopup"));
    }

    [Fact]
    public void AHuntCountsDownThenItsRewardIsGivenAndItStartsOver()
    {
        StartSaved(data => data.haveBossIndex = 1);
        Run("call HuntLine0 OpenDocument", "call MonsterDocument0 ShowDocument", "call PopupManager EndDocumentPopup", "wait 15");
        var line = Hunting.huntFloor[0];
        Assert.InRange(line.progressTime.fillAmount, 0.45f, 0.55f);
        Assert.True(Popups.bossLineAnimator[0].GetBool("Hunt"));
        // After StopAnimator a Hunt bool cleared by hand stays false for a second; StartAnimator
        // sets it again.
        Run("call HuntingManager StopAnimator");
        Popups.bossLineAnimator[0].SetBool("Hunt", false);
        Run("wait 1");
        Assert.False(Popups.bossLineAnimator[0].GetBool("Hunt"));
        Run("call HuntingManager StartAnimator", "wait 0.1");
        Assert.True(Popups.bossLineAnimator[0].GetBool("Hunt"));

        // Claiming before the countdown ends does nothing, so no reward popup opens.
        Run("call HuntLine0 GetHuntedItem 0");
        Assert.False(Popups.huntRewardAnimator.GetBool("IsPopup"));
        // Fifteen more seconds finish the hunt: the line shows rewardSprite, plays IsAccept and
        // marks isCanGetItem.
        Run("wait 15");
        Assert.True(Hunting.isCanGetItem[0] && line.ani.GetBool("IsAccept"));
        Assert.Equal(Hunting.rewardSprite, line.monsterImage.sprite);
        double gold = Info.gold;
        Run("call HuntLine0 GetHuntedItem 0");
        Assert.True(Popups.huntRewardAnimator.GetBool("IsPopup"));
        // The claim adds the boss's gainCoin to gold and the popup shows it with grouping, 1,000
        // here; redSpirit equals rubyAmount because the save had none before.
        Assert.Equal(gold + Bosses[0].gainCoin, Info.gold);
        Assert.Equal(Bosses[0].rubyAmount, Info.redSpirit);
        Assert.Contains("HuntRewardGoldText: 1,000", Show());
        Run("call PopupManager EndHuntRewardPopup", "wait 1");
        Assert.False(Hunting.isCanGetItem[0] || line.ani.GetBool("IsAccept"));
        // Closing the reward restarts the countdown, so one second in the bar is just under full
        // (about 29/30).
        Assert.InRange(line.progressTime.fillAmount, 0.9f, 0.99f);

        // DeleteBoss frees boss 0 and resets the line to a full bar with no picture and no Hunt
        // animation.
        Run("call HuntLine0 DeleteBoss 0 0", "wait 0.1");
        Assert.False(line.bossImages.enabled || Bosses[0].isHunting || Popups.bossLineAnimator[0].GetBool("Hunt"));
        Assert.Equal(1, line.progressTime.fillAmount);
    }

    [Fact]
    public void TheBossOfASixtiethStageIsCaptured()
    {
        // Damage level 500 and health level 100 let the knight beat the stage-60 boss;
        // StageStepNum 10 jumps straight to it.
        StartSaved(data => { data.stageNum = 60; data.knightDamageLv = 500; data.knightMaxHpLv = 100; });
        Info.StageStepNum = 10;
        WaitFor(() => MonsterSpawnManager.Instance.monster != null);
        Assert.Equal("트롤", MonsterSpawnManager.Instance.monster.name);
        // Clearing stage 60 captures the first boss, so haveBossIndex goes from 0 to 1 and the
        // next boss returned is the second one.
        WaitFor(() => Info.StageNum == 61);
        Assert.Equal(1, Info.haveBossIndex);
        // Clear gold is the mGold of sheet row 59 (stage 60 counted from zero) times 20, printed
        // with N0 grouping.
        Assert.Contains($"BossClearGoldText: {DataManager.Instance.datasheet.sheets[0].list[59].mGold * 20:N0}", Show());
        Assert.Equal("고블린", MonsterSpawnManager.Instance.GetBossMonster().name);
        Run("call HuntLine0 OpenDocument");
        Assert.False(DocumentManager.Instance.coverBlack[0].enabled);
        Assert.True(DocumentManager.Instance.coverBlack[1].enabled);
    }
}
