/*
 * Checks that game state survives a quit and a restart, that the save file lands in the expected
 * folder on iPhone, and that quit, pause and the stage intro each write the save. Tests read the
 * written file through Saved() instead of in-memory values. They restart with Session.Start on the
 * same folder so that the new run loads that file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void QuitSavesAndANewStartRestoresTheGame()
    {
        StartGame();
        // Gains and three upgrades are made, then a rank-2 item is drawn; the waits let the knight
        // fight.
        Run("call GameController GainGold 5000", "call GameController GainRedSpirit 3", "call GameController GainKey 4", "call GameController GainDismantle 6",
            "wait 4", "call AbilityManager Upgrade_KnightDamage", "call AbilityManager Upgrade_KnightMaxHpUp", "call AbilityManager Upgrade_HealCoolTimeUp",
            "call PopupManager ShowPullOutRandomBoxPopup 2", "call PopupManager EndPullOutRandomBoxPopup");
        // Step 3 of stage 1 means two kills, which killMonster and achiveList[0] then show.
        WaitFor(() => Info.StageStepNum == 3);
        var item = Inventory.instance.items.Single();
        Run("quit");
        Assert.True(Engine.quit);

        var saved = Saved();
        // Gold reads 4890 after the 5000 gain, the three level-1 upgrades and two kills;
        // tutorialIndex 1 marks the first tutorial as done.
        Assert.Equal((1, 4890d, 3, 4, 6d, 1), (saved.stageNum, saved.gold, saved.redSpirit, saved.itemKey, saved.dismantle, saved.tutorialIndex));
        Assert.Equal((1, 1, 1), (saved.knightDamageLv, saved.knightMaxHpLv, saved.healCoolTimeLv));
        Assert.Equal(2, saved.killMonster);
        Assert.True(saved.touchCount > 0);
        Assert.Equal(1, saved.growHpCount);
        Assert.Equal(17, saved.achivementDataInfo.achivement.Length);
        Assert.Equal((item.ItemIndex, item.itemType, 2), (saved.itemDataInfo[0].itemIndex, saved.itemDataInfo[0].itemType, saved.itemDataInfo[0].rank));

        // A second start on the same folder loads this save: the tutorial stays closed and the
        // knight's stats equal sheet row 1, the level-1 row.
        Session.Start(folder);
        Run("call DialogManager DisplayNextSentence", "call DialogManager DisplayNextSentence", "wait 0.1");
        Assert.False(GameController.Instance.isTutorial);
        Assert.Equal(saved.gold, Info.gold);
        var list = DataManager.Instance.datasheet.sheets[0].list;
        var status = CharacterManager.Instance.knightStatus;
        Assert.Equal((list[1].p_Dmg, list[1].pHp, list[1].p_Heal), (status.AttackDamage, status.MaxHp, status.KnightHealCooltime));
        Assert.Equal(2, AchivementManager.Instance.achiveList[0]);
        Assert.Equal(item.itemName, Inventory.instance.items.Single().itemName);
        string screen = Show();
        Assert.Contains("GoldText: 4,890", screen);
        Assert.Contains("DamageLevelText: Lv 1", screen);
    }

    [Fact]
    public void OnAnIPhoneTheSaveIsInThePersistentDataFolder()
    {
        Session.Start(folder);
        // On iPhone the save goes to Application.persistentDataPath, set here to the test folder
        // so Saved() finds it; the platform is restored in finally because Application is static
        // and later tests share it.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Application.persistentDataPath = folder;
        try { Run("call DialogManager DisplayNextSentence", "call DialogManager DisplayNextSentence", "wait 0.1", "quit"); }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; }
        Assert.Equal(1, Saved().stageNum);
    }

    [Fact]
    public void EscapeQuitPauseAndTheStageIntroSave()
    {
        StartGame();
        Run("key escape");
        Assert.True(PopupManager.Instance.quitAnimator.GetBool("IsPopup"));
        Run("call PopupManager EndQuitPopup");
        Assert.False(GameController.Instance.isPopup);

        // Pause saves at once; EndBossClearRewardPopup saves again about two seconds later; escape
        // then Quit saves last, each shown by the gold in the file.
        Run("call GameController GainGold 70", "pause");
        Assert.Equal(70, Saved().gold);
        Run("call GameController GainGold 10", "call PopupManager EndBossClearRewardPopup", "wait 2.1");
        Assert.Equal(80, Saved().gold);
        Run("call GameController GainGold 10", "key escape", "call GameController Quit");
        Assert.Equal(90, Saved().gold);
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheReviewButtonShowsPastTheReviewStageUntilReviewed()
    {
        // At exactly _ReviewStage the button stays hidden; one stage past it the button shows.
        StartSaved(data => data.stageNum = GameData._ReviewStage);
        Assert.False(UIManager.Instance.reviewButton.activeSelf);
        StartSaved(data => data.stageNum = GameData._ReviewStage + 1);
        Assert.True(UIManager.Instance.reviewButton.activeSelf);
        // Opening and closing ReviewPopup sets isReview and hides the button, and a save with
        // isGameReview true keeps it hidden on start.
        Run("call PopupManager ShowReviewPopup", "call PopupManager EndReviewPopup");
        Assert.False(UIManager.Instance.reviewButton.activeSelf);
        Assert.True(UIManager.Instance.isReview);
        StartSaved(data => data.isGameReview = true);
        Assert.False(UIManager.Instance.reviewButton.activeSelf);
    }
}
