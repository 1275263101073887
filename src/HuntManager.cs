/*
 * Holds one hunting line's UI (progress bar, monster and boss images, animator) and forwards its
 * button handlers to HuntingManager and PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HuntManager : MonoBehaviour
{
    public Image progressTime;
    public Image monsterImage;
    public Image bossImages;
    public Animator ani;
    public Sprite[] randomMonsterImage;

    public int lineNum;
    // Start is called before the first frame update
    void Start()
    {
        bossImages.sprite = null;
        bossImages.enabled = false;
    }
    public void OpenDocument()
    {
        PopupManager.Instance.DocumentPopup(this);
    }

    public void InsertBoss(int index, int line)
    {
        HuntingManager.Instance.InsertBoss(index, line);
    }

    public void DeleteBoss(int index, int line)
    {
        HuntingManager.Instance.DeleteBoss(index, line);
    }
    public void GetHuntedItem(int line)
    {
        // Taps are ignored while a popup is open or before HuntingManager marks this line's reward
        // ready. Setting isGainReward releases the waiting GainReward coroutine.
        if (GameController.Instance.isPopup || !HuntingManager.Instance.isCanGetItem[line]) return;
        HuntingManager.Instance.isGainReward[line] = true;
        PopupManager.Instance.ShowHuntRewardPopup(HuntingManager.Instance.bossIndex[line]);
    }
}
