/*
 * Holds two separate jobs. UpdateUI rereads DataManager and rewrites all HUD texts in one pass, so
 * it runs after currencies, stage or levels change. BuffSkill starts a per-frame countdown that
 * updates the critical skill's timer text and image. At zero the countdown re-enables the critical
 * button and clears AbilityManager.isBuffCriticalChance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes the currencies, the stage and the upgrade levels and costs into the HUD, and runs the
/// berserk skill's cooldown.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager instance;

    public static UIManager Instance => instance;

    public Text goldText;
    public Text redSpiritText;
    public Text keyText;
    public Text dismantleText;
    public Text stageText;
    public Text[] levelText;     // Upgrade 순서
    public Text[] costText;      // Upgrade 순서
    public Text[] cooltimeText;  // Buff 순서
    public Image[] buffImage;    // Buff 순서
    public GameObject reviewButton;

    public bool isBuffTimer;
    public bool isBersert;
    public bool isReview;

    private void Awake()
    {
        instance = this;
    }

    public void UpdateUI()
    {
        DataManager DM = DataManager.Instance;
        // The cost row equals the current level, so each level must stay below the first sheet's
        // row count. At damage level 3 the text shows row 3's costDmg, and 1234.5 appears as 1,235
        // under N0 with a comma separator.
        var list = DM.datasheet.sheets[0].list;
        int damageLv = DM.characterDataInfo.knightDamageLv;
        int hpLv = DM.characterDataInfo.knightMaxHpLv;
        int healLv = DM.characterDataInfo.healCoolTimeLv;

        goldText.text = $"{DM.gameDataInfo.gold:N0}";
        redSpiritText.text = DM.gameDataInfo.redSpirit.ToString();
        keyText.text = DM.gameDataInfo.itemKey.ToString();
        dismantleText.text = $"{DM.gameDataInfo.dismantle:N0}";
        stageText.text = $"Stage {DM.gameDataInfo.StageNum} - {DM.gameDataInfo.StageStepNum}";

        levelText[(int)Upgrade.Damage].text = "Lv " + damageLv;
        levelText[(int)Upgrade.HP].text = "Lv " + hpLv;
        levelText[(int)Upgrade.HealTime].text = "Lv " + healLv;
        costText[(int)Upgrade.Damage].text = $"{list[damageLv].costDmg:N0}";
        costText[(int)Upgrade.HP].text = $"{list[hpLv].HpCost:N0}";
        costText[(int)Upgrade.HealTime].text = $"{list[healLv].cost_Heal:N0}";
    }

    /// <summary>
    /// 광폭 스킬이 끝난 뒤의 쿨타임 처리, 쿨타임 알림 및 이미지 채우기
    /// </summary>
    public void BuffSkill()
    {
        StartCoroutine(WaitBuffCoolTime());
    }

    private IEnumerator WaitBuffCoolTime()
    {
        isBuffTimer = true;
        float coolTime = GameController.Instance.knight.ccBuffCooltime;
        float fullTime = coolTime;
        while (true)
        {
            // A cooldown of zero or less ends on the first frame, before fullTime is ever divided
            // by.
            if (coolTime <= 0)
            {
                cooltimeText[(int)Buff.KnightCritical].text = string.Empty;
                buffImage[(int)Buff.KnightCritical].fillAmount = 0;
                AbilityManager.Instance.criticalButton.interactable = true;
                AbilityManager.Instance.isBuffCriticalChance = false;
                isBuffTimer = false;
                break;
            }
            else
            {
                coolTime -= Time.deltaTime;
                // Each frame adds its share of fullTime, so the image goes from 0 to about 1 over
                // the cooldown. With 10 s and a 0.02 s frame it gains 0.002 while 9.98 shows as
                // 10.0.
                buffImage[(int)Buff.KnightCritical].fillAmount += Time.deltaTime / fullTime;
                cooltimeText[(int)Buff.KnightCritical].text = string.Format("{0:F1}", coolTime);
            }
            yield return null;
        }
    }
}
