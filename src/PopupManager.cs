/*
 * Opens and closes the game's modal popups by driving Animator parameters and keeping
 * GameController.Instance.isPopup in step, so other code can tell whether a popup is up. Most
 * simple popups go through Popup, which plays a sound and sets that flag and the IsPopup bool. The
 * boss-reward and random-box popups use OpenPopup and ClosePopup triggers instead. The boss-reward
 * popup also halts the game and closes itself after five seconds through WaitTouch unless it is
 * closed first. The random-box popup creates an equipment item and puts it straight into the
 * inventory as it opens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : MonoBehaviour {

    private static PopupManager instance;
    private bool isOptionPopup=false;

    public static PopupManager Instance {
        get {
            return instance;
        }
    }

    public Sprite[] docuSprite;
    public Animator[] bossLineAnimator;
    public int[] lineBossIndex;
    public Animator huntAnimator;
    public Animator documentAnimator;
    public Animator huntRewardAnimator;
    public Animator bossClearRewardPopup;
    public Animator itemInfoPopup;
    public Animator pullOutRandomBoxAnimator;
    public Animator quitAnimator;
    public Animator reviewAnimator;

    public RewardPopup huntRewardPopup;
    public BossClearReward reward;
    public HuntManager selectHuntLine;

    private Equipment randomBox;
    /// <summary>
    /// Set when the boss reward popup closes; WaitTouch polls it to stop early, and it makes any
    /// second close request do nothing.
    /// </summary>
    private bool isCloseBossReward;
    public Sprite redSprite;
    public Sprite keySprite;
    public Sprite skillSprite;

    public Text monsterDocuNameText;
    public Text monsterDocuSubscriptText;
    public Image monsterDocuImage;
    public ShowReward showReward;

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Both branches play the given sound and differ only in the flag value and the animator bool.
    /// Because isPopup is set outright, closing any one popup clears the flag even if another popup
    /// is still open.
    /// </summary>
    void Popup(bool popup, Animator ani, string sound) {
        if(popup) {
            SoundManager.Instance.PlaySound(sound);
            GameController.Instance.isPopup = true;
            ani.SetBool("IsPopup", true);
        } else {
            SoundManager.Instance.PlaySound(sound);
            GameController.Instance.isPopup = false;
            ani.SetBool("IsPopup", false);
        }
    }

    public void ShowReviewPopup() {
        // Opens when no popup is up, or at any time during the tutorial.
        if(GameController.Instance.isPopup == false || GameController.Instance.isTutorial)
            Popup(true, reviewAnimator, "Popup");
    }

    public void ShowHuntPopup() {
        if(GameController.Instance.isPopup == false || GameController.Instance.isTutorial)
            Popup(true, huntAnimator, "Popup");
    }

    public void ShowQuitPopup() {
        if(GameController.Instance.isPopup == false || GameController.Instance.isTutorial)
            Popup(true, quitAnimator, "Popup");
    }

    public void DocumentPopup(HuntManager hunt) {
        // Opens unless a popup is already up while the tutorial runs; the hunt line is stored
        // before the document lists are refreshed.
        if(GameController.Instance.isPopup == false || GameController.Instance.isTutorial ==false) {
            selectHuntLine = hunt;
            DocumentManager.Instance.ShowHaveBossList();
            DocumentManager.Instance.CheckHunt();
            Popup(true, documentAnimator, "Popup");
        }
    }

    /// <summary>
    /// Opens without checking isPopup.
    /// </summary>
    public void ShowHuntRewardPopup(int index) {
        Popup(true, huntRewardAnimator, "Popup");
        huntRewardPopup.ShowRewardIcon(index);
    }

    public void ShowMonsterDocumentPopup() {
        Popup(true, huntAnimator, "Popup");
    }

    public void ShowBossClearRewardPopup(MonsterData data) {
        // Reset first so a fresh reward can be closed after an earlier one.
        isCloseBossReward = false;
        SoundManager.Instance.PlaySound("BossClear");
        bossClearRewardPopup.SetTrigger("OpenPopup");
        GameController.Instance.isPopup = true;
        // Stops the game while the reward shows, which also blocks the spawn loop's checks; this
        // class never clears the flag again.
        GameController.Instance.isGameStop = true;
        reward.ShowUI(data.HaveGold);
        // Auto-close timer of five seconds of frame time.
        StartCoroutine(WaitTouch(5));
    }

    /// <summary>
    /// Counts down by frame time and exits as soon as the popup has been closed by a touch, or
    /// closes it itself at zero. During the tutorial that close request returns early, yet the loop
    /// still ends, so the popup then stays until another close call.
    /// </summary>
    IEnumerator WaitTouch(float waitTime) {
        while(true) {
            waitTime -= Time.deltaTime;

            if(isCloseBossReward)
                break;

            if(waitTime<=0) {
                EndBossClearRewardPopup();
                break;
            }
            yield return null;
        }
    }

    public void EndBossClearRewardPopup() {
        // Guards against closing twice, since both the timer and a touch may call this.
        if(isCloseBossReward || GameController.Instance.isTutorial)
            return;

        isCloseBossReward = true;
        GameController.Instance.isPopup = false;
        SoundManager.Instance.PlaySound("ButtonClick");
        bossClearRewardPopup.SetTrigger("ClosePopup");
        // The next stage starts only after the flags are cleared and the close trigger is set.
        GameController.Instance.StartStage();
    }

    /// <summary>
    /// Shows a given item and is blocked during the tutorial; it does not check isPopup.
    /// </summary>
    public void OpenItemBoxPopup(Equipment equip) {
        if(GameController.Instance.isTutorial)
            return;

        SoundManager.Instance.PlaySound("PullOutItem");
        pullOutRandomBoxAnimator.SetTrigger("OpenPopup");
        randomBox = equip;
        // Only child Images named ItemBox get the item sprite, and every such match is changed.
        Image[] imgs = pullOutRandomBoxAnimator.GetComponentsInChildren<Image>();
        for(int z = 0; z < imgs.Length; z++) {
            if(imgs[z].name == "ItemBox") {
                imgs[z].sprite = equip.Sprite;
            }
        }

        // The first Text found under the popup receives the item name.
        Text textObj = pullOutRandomBoxAnimator.GetComponentInChildren<Text>();
        textObj.text = equip.itemName;
        GameController.Instance.isPopup = true;
    }

    public void ShowPullOutRandomBoxPopup(int rank) {
        if(GameController.Instance.isPopup || GameController.Instance.isTutorial)
            return;

        // A full inventory shows a message and fires the close trigger instead of opening.
        if(!Inventory.instance.CheckInvenSpace()) {
            MsgPopup.instance.SendPopupMassage("충분한 가방 공간이 필요합니다");
            pullOutRandomBoxAnimator.SetTrigger("ClosePopup");
            SoundManager.Instance.PlaySound("ButtonClick");
            return;
        }

        SoundManager.Instance.PlaySound("PullOutItem");
        pullOutRandomBoxAnimator.SetTrigger("OpenPopup");
        // Random.Range with ints excludes the upper bound, so the third argument runs from 0 to 3.
        randomBox = new Equipment(rank, false, Random.Range(0, 4), true);
        Image[] imgs = pullOutRandomBoxAnimator.GetComponentsInChildren<Image>();
        for(int z = 0; z < imgs.Length; z++) {
            if(imgs[z].name == "ItemBox") {
                imgs[z].sprite = randomBox.cover;
            }
        }
        Text textObj = pullOutRandomBoxAnimator.GetComponentInChildren<Text>();
        textObj.text = randomBox.RankName;
        // The item enters the inventory as it is shown, so closing the popup has nothing left to
        // deliver; the field is cleared right after.
        Inventory.instance.AddEquip(randomBox);
        randomBox = null;
        GameController.Instance.isPopup = true;
    }

    public void EndPullOutRandomBoxPopup() {
        GameController.Instance.isPopup = false;
        SoundManager.Instance.PlaySound("ButtonClick");

        pullOutRandomBoxAnimator.SetTrigger("ClosePopup");
    }

    public void ShowItemInfoPopup(Equipment equip) {
        // Refuses a null item and refuses to open over another popup.
        if(GameController.Instance.isPopup || equip == null)
            return;

        // Sets the animator bool directly instead of using Popup, so the sound is ButtonClick and
        // plays only on open.
        itemInfoPopup.SetBool("IsPopup", true);
        GameController.Instance.isPopup = true;
        SoundManager.Instance.PlaySound("ButtonClick");
        Inventory.instance.PopupEquipDataInfo(equip);
        ItemInfoPopup.Instance.PopupItemInfo(equip);
    }

    public void EndReviewPopup() {
        Popup(false, reviewAnimator, "ButtonClick");
        UIManager.Instance.reviewButton.SetActive(false);
        // Closing marks the review as handled and hides the button that opens it.
        UIManager.Instance.isReview = true;
    }

    public void EndQuitPopup() {
        Popup(false, quitAnimator, "ButtonClick");
    }

    public void EndHuntPopup() {
        Popup(false, huntAnimator, "ButtonClick");
    }

    public void EndDocumentPopup() {
        Popup(false, documentAnimator, "ButtonClick");
    }

    public void EndHuntRewardPopup() {
        Popup(false, huntRewardAnimator, "ButtonClick");
    }

    public void EndItemInfoPopup() {
        // Closes without a sound, unlike the other End methods.
        itemInfoPopup.SetBool("IsPopup", false);
        GameController.Instance.isPopup = false;
    }

    public void OpenAchievement() {
        SoundManager.Instance.PlaySound("ButtonClick");
        GoogleManager.Instance.ShowAchievement();
    }
}
