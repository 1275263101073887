using UnityEngine;

/// <summary>
/// One boss of the monster document. Clicked, it shows the boss, and puts a captured boss that no
/// line hunts yet on the chosen hunt line.
/// </summary>
public class MonsterDocument : MonoBehaviour
{
    public string monsterName;
    public string subscription;
    public int index;

    public void ShowDocument()
    {
        PopupManager PM = PopupManager.Instance;
        PM.monsterDocuNameText.text = monsterName;
        PM.monsterDocuSubscriptText.text = subscription;
        PM.monsterDocuImage.sprite = PM.docuSprite[index];

        if (index < DataManager.Instance.gameDataInfo.haveBossIndex && !DocumentManager.Instance.BossDataInfoList[index].isHunting && PM.selectHuntLine != null)
        {
            PM.selectHuntLine.InsertBoss(index, PM.selectHuntLine.lineNum);
            DocumentManager.Instance.CheckHunt();
        }
    }
}
