/*
 * Tests item boxes, the bag and equipment: boxes dropped by bosses or drawn through a popup, the
 * item info popup, and equipment read back from a save. Boxes() finds dropped boxes by their clone
 * name among scene sprites. Several tests show that popups refuse to open during the tutorial or
 * while another popup is open, so a command is repeated after EndQuitPopup or after the tutorial
 * pages are closed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests : GameTest
{
    private static PopupManager Popups => PopupManager.Instance;

    /// <summary>
    /// Gathers every SpriteRenderer named Box(Clone); the order is whatever FindObjectsOfType
    /// returns.
    /// </summary>
    private static SpriteRenderer[] Boxes() => Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "Box(Clone)").ToArray();

    [Fact]
    public void TheBossOfEveryFifthStageDropsABoxByTheStage()
    {
        // Stage 5 is a fifth stage, so its boss drops a box; the high knight levels make the clear
        // come quickly.
        StartSaved(data => { data.stageNum = 5; data.knightDamageLv = 100; data.knightMaxHpLv = 100; });
        Info.StageStepNum = 10;
        WaitFor(() => Info.StageNum == 6);
        var box = Boxes().Single();
        Assert.Equal(ItemManager.Instance.itemBoxImage[0], box.sprite);
        // The dropped box is placed at the x of itemDropPos.
        Assert.Equal(ItemManager.Instance.itemDropPos.position.x, box.transform.position.x);

        // The stage number picks the box sprite: stage 5 gave itemBoxImage[0], 15 gives [1] and 21
        // gives [2], so the three boxes match the first three sprites.
        Info.StageNum = 15;
        ItemManager.Instance.MakeItemBox();
        Info.StageNum = 21;
        ItemManager.Instance.MakeItemBox();
        Assert.Equal(ItemManager.Instance.itemBoxImage.Take(3), Boxes().Select(b => b.sprite));
    }

    [Fact]
    public void ARandomBoxPutsAnItemOfItsRankIntoTheBag()
    {
        StartGame(closeTutorial: false);
        // During the tutorial the draw is refused and the bag stays empty; the same holds while
        // the quit popup is open.
        Run("call PopupManager ShowPullOutRandomBoxPopup 3");
        Assert.Empty(Inventory.instance.items);
        while (GameController.Instance.isTutorial)
            Run("call TutorialManager NextTutorial");
        Run("call PopupManager ShowQuitPopup", "call PopupManager ShowPullOutRandomBoxPopup 3");
        Assert.Empty(Inventory.instance.items);

        // With no other popup open, a rank-3 draw adds one rank-3 item, shows the rank-3 label,
        // sets the box picture to itemBoxImage[3] and counts one item of its type at achiveList[13
        // + itemType].
        Run("call PopupManager EndQuitPopup", "call PopupManager ShowPullOutRandomBoxPopup 3");
        var item = Inventory.instance.items.Single();
        Assert.Equal(3, item.rank);
        Assert.Contains("PullOutItemText: 전설", Show());
        Assert.Equal(ItemManager.Instance.itemBoxImage[3], GameObject.Find("ItemBox").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal(1, AchivementManager.Instance.achiveList[13 + item.itemType]);
        // DataManager.itemList holds the same itemIndex as the bag item.
        Assert.Equal(item.ItemIndex, DataManager.Instance.itemList.Single().itemIndex);
        Assert.True(GameController.Instance.isPopup);
        Run("call PopupManager EndPullOutRandomBoxPopup");
        Assert.False(GameController.Instance.isPopup);

        // With space 1 and one item held, the bag is full, so a rank-0 draw adds nothing and shows
        // the bag-space message.
        Inventory.instance.space = 1;
        Run("call PopupManager ShowPullOutRandomBoxPopup 0");
        Assert.Single(Inventory.instance.items);
        Assert.Contains("MsgText: 충분한 가방 공간이 필요합니다", Show());
    }

    [Fact]
    public void ABagSlotOpensItsItemsInfoUnlessAnotherPopupIsOpen()
    {
        StartGame();
        // Clicking an empty slot opens no popup.
        Run("call InventoryUI ClickSlot 0");
        Assert.False(GameController.Instance.isPopup);
        Run("call PopupManager ShowPullOutRandomBoxPopup 1", "call PopupManager EndPullOutRandomBoxPopup");
        var item = Inventory.instance.items.Single();
        Assert.True(InventoryUI.Instance.slots[0].enabled);
        Run("call PopupManager ShowQuitPopup", "call InventoryUI ClickSlot 0");
        Assert.False(Popups.itemInfoPopup.GetBool("IsPopup"));
        // Once no popup is open, the click opens the info popup for the rank-1 item and sets
        // popupEquip to it.
        Run("call PopupManager EndQuitPopup", "call InventoryUI ClickSlot 0");
        Assert.True(Popups.itemInfoPopup.GetBool("IsPopup"));
        string screen = Show();
        Assert.Contains("ItemNameText: " + item.itemName, screen);
        Assert.Contains("ItemRankText: 고급", screen);
        Assert.Contains("ItemDescriptionText: " + item.description, screen);
        Assert.Equal(item.Sprite, ItemInfoPopup.Instance.itemImage.sprite);
        Assert.Same(item, Inventory.instance.popupEquip);
        Run("call PopupManager EndItemInfoPopup");
        Assert.False(GameController.Instance.isPopup);

        // OpenItemBoxPopup shows a given item's name and sprite in the box popup.
        Popups.OpenItemBoxPopup(item);
        Assert.Contains("PullOutItemText: " + item.itemName, Show());
        Assert.Equal(item.Sprite, GameObject.Find("ItemBox").GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void EquippedItemsComeBackFromTheSaveAndCountInTheBattlePower()
    {
        StartSaved(data =>
        {
            data.stageNum = 3;
            // The second value matches the slot and type name (1 gives currentEquipment[1] as
            // Armor 7, 3 gives [3] as Accessory 4); the third value marks it equipped, while the
            // unequipped entry goes to the bag as Weapon 9.
            data.equipmentDataInfo = new[] { new EquipmentDataInfo(7, 1, true, 2, 0), new EquipmentDataInfo(4, 3, true, 0, 0) };
            data.itemDataInfo = new[] { new EquipmentDataInfo(9, 0, false, 1, 0) };
        });
        var equipped = EquipmentManager.instance.currentEquipment;
        Assert.Equal(("Armor 7", "Accessory 4"), (equipped[1].itemName, equipped[3].itemName));
        Assert.Null(equipped[0]);
        Assert.Equal("Weapon 9", Inventory.instance.items.Single().itemName);
        // Restoring items from the save does not count toward the item achievement.
        Assert.Equal(0, AchivementManager.Instance.achiveList[13]);
        // The expected battle power is written as 3 + 110, the 3 matching the saved stage.
        Assert.Equal(3 + 110, GoogleManager.Instance.TotalBattlePower());
    }

    [Fact]
    public void PopupsOpenOnlyAsTheRulesSay()
    {
        StartGame(closeTutorial: false);
        // While the tutorial runs, ShowReviewPopup opens even over the quit popup.
        Run("call PopupManager ShowQuitPopup", "call PopupManager ShowReviewPopup");
        Assert.True(Popups.reviewAnimator.GetBool("IsPopup"));
        Run("call PopupManager EndReviewPopup", "call PopupManager EndQuitPopup");
        while (GameController.Instance.isTutorial)
            Run("call TutorialManager NextTutorial");

        Popups.showReward.GainReward(Popups.keySprite, 5);
        Assert.Contains("RewardText: 5", Show());
        Assert.True(Popups.showReward.ani.GetBool("IsPopup"));
        // An open reward popup blocks both ShowReviewPopup and escape; once it is closed, escape
        // opens the quit popup.
        Run("call PopupManager ShowReviewPopup", "key escape");
        Assert.False(Popups.reviewAnimator.GetBool("IsPopup") || Popups.quitAnimator.GetBool("IsPopup"));
        Run("call RewardPopup ClosePopup", "key escape");
        Assert.True(Popups.quitAnimator.GetBool("IsPopup"));
        Run("call PopupManager EndQuitPopup");
        Assert.False(GameController.Instance.isPopup);
    }
}
