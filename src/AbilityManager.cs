/*
 * Runs the knight's two skills and its three gold-paid upgrades, and plays the effect, sound and
 * dialog that go with them. Start makes one inactive copy of each effect prefab, and
 * LoadEffectGameobject reuses those copies by moving and activating them. Each skill checks the
 * GameController state flags, then sets its own flag and disables its button. It then starts a
 * per-frame coroutine that counts down and restores the button or stat at the end. Each upgrade
 * charges the cost in the current level's row of datasheet sheet 0, applies a value from the next
 * row, and then raises the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AbilityManager : MonoBehaviour
{
    private static AbilityManager instance;
    public static AbilityManager Instance
    {
        // Lazily creates a host object when no instance exists yet; Awake runs as the component is
        // added, so it also assigns the field.
        get
        {
            if (!instance)
            {
                GameObject container = new GameObject();
                container.name = "AbilityManager";
                instance = container.AddComponent<AbilityManager>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public class BuffInfo
    {
        public bool isBuff;
        public Button buffButton;     // 다중으로 작동하기 않도록 비활성화시킬 버튼
        public Animator buffAnimator; // 활성화에 따른 버튼 작동 스택 제한
        public float coolTime;        // 버튼 쿨타임
        /// <summary>
        /// Plain holder that only stores the four given values.
        /// </summary>
        public BuffInfo(bool buff, Button btn, Animator ani, float time)
        {
            isBuff = buff;
            buffButton = btn;
            buffAnimator = ani;
            coolTime = time;
        }
    }

    /// <summary>
    /// Order must match the Effects enum, because effectList is filled in this order and indexed by
    /// (int)Effects values.
    /// </summary>
    public GameObject[] effectPrefabs;
    /// <summary>
    /// Indexed by (int)Upgrade values, one animator per upgrade button.
    /// </summary>
    public Animator[] knightButtonClick;
    public Button criticalButton;
    public Button healButton;
    public Text buffDialogText;
    public Text coolTimeText;

    private DataManager DM;

    /// <summary>
    /// One pooled instance per prefab; showing an effect that is already active only moves it and
    /// plays the sound again.
    /// </summary>
    private List<GameObject> effectList = new List<GameObject>();

    public bool isBuffCriticalChance;
    public bool isBuffAttackSpeed;
    public bool isHealing;
    public bool isBuff;

    /// <summary>
    /// Shared stop flag for CorIncreaseAbility, cleared at its start and set on timeout or knight
    /// death.
    /// </summary>
    private bool finish;

    private void Start()
    {
        DM = DataManager.Instance;
        GameObject container = new GameObject();
        container.name = "EffectGroup";
        for (int i = 0; i < effectPrefabs.Length; i++)
        {
            GameObject effect = Instantiate(effectPrefabs[i]);
            effect.transform.SetParent(container.transform);
            effect.SetActive(false);
            effectList.Add(effect);
        }
    }

    private void LoadEffectGameobject(GameObject obj, Transform tr, string sound, string dialog)
    {
        obj.SetActive(true);
        obj.transform.position = tr.position;
        SoundManager.Instance.PlaySound(sound);
        // A null dialog shows no text, which is how upgrades and the plain heal effect stay
        // silent.
        if(dialog != null)
        {
            // Stopping by name ends the previous dialog timer, so an older 2 second wait cannot
            // blank the new line early; the string form of StartCoroutine is needed for this to
            // work.
            StopCoroutine("BuffDialogText");
            StartCoroutine("BuffDialogText", dialog);
        }
    }

    /// <summary>
    /// 기사의 버프 대사 출력 및 대사 지연시간
    /// </summary>
    /// <param name="dialog">버프에 따른 출력 텍스트</param>
    private IEnumerator BuffDialogText(string dialog)
    {
        buffDialogText.enabled = true;
        buffDialogText.text = dialog;
        yield return new WaitForSeconds(2f);
        buffDialogText.text = string.Empty;
        buffDialogText.enabled = false;
    }
    
    /// <summary>
    /// 스킬로 힐링할 시에 힐러 치유 함수 호출
    /// </summary>
    public void CastingHeal()
    {
        // Heals the healer first, then restores 60% of the knight's total HP; for example, SumHp
        // 1000 gives 600, which Knight.Healing cuts to the missing HP.
        GameController.Instance.healer.Heal();
        LoadEffectGameobject(effectList[(int)Effects.HealEffect], GameController.Instance.knight.tr_Heal, "Heal", null);
        GameController.Instance.knight.Healing(CharacterManager.Instance.knightStatus.SumHp() * 0.6f);
    }
    /// <summary>
    /// 버튼에 따른 확성장 스킬
    /// </summary>
    public void IncreaseCriticalChance()
    {
        // The isBuffCriticalChance check keeps a second press from stacking another buff coroutine
        // while one is running.
        if (!GameController.Instance.isGameStop && !GameController.Instance.knight.isDie && !GameController.Instance.isMoveGame && !GameController.Instance.isPopup && !isBuffCriticalChance)
        {
            LoadEffectGameobject(effectList[(int)Effects.CriEffect], GameController.Instance.knight.tr_cri, "BuffCritical", "미쳐라.날뛰어라");
            criticalButton.interactable = false;
            isBuffCriticalChance = true;
            // The duration comes from BuffTime when the buff is cast, so later changes do not
            // affect a running buff.
            StartCoroutine(CorIncreaseAbility(CharacterManager.Instance.knightStatus.BuffTime));
        }
    }
    /// <summary>
    /// 버튼에 따른 힐링 스킬
    /// </summary>
    public void Healing()
    {
        if (!GameController.Instance.isGameStop && !GameController.Instance.knight.isDie && !GameController.Instance.isMoveGame && !GameController.Instance.isPopup && !isHealing)
        {
            // CastingHeal does the healing, and the next call replays the heal effect with the
            // dialog line.
            CastingHeal();
            LoadEffectGameobject(effectList[(int)Effects.HealEffect], GameController.Instance.knight.tr_Heal, "Heal", "또 죽을셈이냐!");
            healButton.interactable = false;
            isHealing = true;
            StartCoroutine(WaitHealCoolTime());
        }
    }
    /// <summary>
    /// 힐링버튼의 쿨타임 처리, 쿨타임 알림 및 이미지 채우기
    /// </summary>
    private IEnumerator WaitHealCoolTime()
    {
        // The cooldown is read only here, so an upgrade bought during a cooldown applies from the
        // next heal.
        float coolTime = CharacterManager.Instance.knightStatus.KnightHealCooltime;
        float fullTime = coolTime;
        while (true)
        {
            // A cooldown of zero or less ends on the first frame, before any division by fullTime.
            if (coolTime <= 0)
            {
                UIManager.Instance.cooltimeText[(int)Buff.KnightHeal].text = string.Empty;
                UIManager.Instance.buffImage[(int)Buff.KnightHeal].fillAmount = 0;
                healButton.interactable = true;
                isHealing = false;
                break;
            }
            else
            {
                coolTime -= Time.deltaTime;
                // Each frame adds its share of the whole cooldown, so the fill reaches about 1 at
                // the end; with 10 s and a 0.02 s frame it grows by 0.002 per frame.
                UIManager.Instance.buffImage[(int)Buff.KnightHeal].fillAmount += Time.deltaTime / fullTime;
                // Shows one decimal, so 3.46 seconds left displays as 3.5.
                UIManager.Instance.cooltimeText[(int)Buff.KnightHeal].text = string.Format("{0:F1}",coolTime);
            }
            yield return null;
        }
    }
    private IEnumerator CorIncreaseAbility(float durationTime)
    {
        finish = false;
        AchivementManager.Instance.achiveList[(int)BOARD.CRICOUNT]++;

        // Forces critical chance to 100 for the buff's duration.
        CharacterManager.Instance.knightStatus.AttackCriticalChance = 100f;
        UIManager.Instance.UpdateUI();

        while (true)
        {
            // Knight death ends the buff early, through the same cleanup as a timeout.
            if (GameController.Instance.knight.isDie)
            {
                finish = true;
            }

            if (finish)
            {
                coolTimeText.text = string.Empty;
                effectList[(int)Effects.CriEffect].SetActive(false);
                // Ends the buff by setting the value back to 0, whatever it was before the buff.
                CharacterManager.Instance.knightStatus.AttackCriticalChance = 0f;
                UIManager.Instance.UpdateUI();
                UIManager.Instance.BuffSkill();
                break;
            }
            else
            {
                // The time is shown before it is reduced, so the first frame shows the full
                // duration.
                coolTimeText.text = string.Format("{0:F1}", durationTime);
                durationTime -= Time.deltaTime;
                if (durationTime <= 0)
                {
                    finish = true;
                }
            }

            yield return null;
        }
    }
    /// <summary>
    /// 각각의 상승 버튼에 따른 강화 및 비용 갱신
    /// </summary>
    public void Upgrade_KnightDamage()
    {
        // Popups block upgrades without any sound or UI refresh.
        if (GameController.Instance.isPopup)
        {
            return;
        }

        // Level 999 is the cap; the row at level + 1 must exist in the sheet for every level below
        // it.
        if (DM.characterDataInfo.knightDamageLv >= 999)
        {
            SoundManager.Instance.PlaySound("StorageFull");
            knightButtonClick[(int)Upgrade.Damage].SetTrigger("Full");
            return;
        }
        if (DM.gameDataInfo.gold >= DM.datasheet.sheets[0].list[DM.characterDataInfo.knightDamageLv].costDmg)
        {
            GameController.Instance.SubtractGold((int)DM.datasheet.sheets[0].list[DM.characterDataInfo.knightDamageLv].costDmg);
            knightButtonClick[(int)Upgrade.Damage].SetTrigger("ButtonClick");
            // Adds only the difference between the next and current rows, truncated to int; for
            // example, p_Dmg 120 and 135.5 adds 15.
            CharacterManager.Instance.knightStatus.AttackDamage += (int)(DM.datasheet.sheets[0].list[DM.characterDataInfo.knightDamageLv + 1].p_Dmg - (DM.datasheet.sheets[0].list[DM.characterDataInfo.knightDamageLv].p_Dmg));
            // The level is raised after both rows are read, so cost and gain come from the same
            // level pair.
            DM.characterDataInfo.knightDamageLv++;
            LoadEffectGameobject(effectList[(int)Effects.UpgradeEffect], GameController.Instance.knight.tr_Heal, "Upgrade", null);
            AchivementManager.Instance.achiveList[(int)BOARD.UPGRADE]++;
            // Reaching each hundredth level from 100 to 700 upgrades the pooled attack effect.
            if(DM.characterDataInfo.knightDamageLv == 100 || DM.characterDataInfo.knightDamageLv == 200 || DM.characterDataInfo.knightDamageLv == 300 || DM.characterDataInfo.knightDamageLv == 400 || DM.characterDataInfo.knightDamageLv == 500 || DM.characterDataInfo.knightDamageLv == 600 || DM.characterDataInfo.knightDamageLv == 700)
            {
                ObjectPoolManager.instance.SetAttackEffect();
            }
        }
        else
        {
            knightButtonClick[(int)Upgrade.Damage].SetTrigger("Full");
            SoundManager.Instance.PlaySound("StorageFull");
        }
        // Runs after both a purchase and a refusal for lack of gold, but not after the early
        // returns.
        UIManager.Instance.UpdateUI();
        
    }

    public void Upgrade_KnightMaxHpUp()
    {
        if (GameController.Instance.isPopup)
        {
            return;
        }

        if (DM.characterDataInfo.knightMaxHpLv >= 999)
        {
            SoundManager.Instance.PlaySound("StorageFull");
            knightButtonClick[(int)Upgrade.HP].SetTrigger("Full");
            return;
        }
        if (DM.gameDataInfo.gold >= (int)DM.datasheet.sheets[0].list[DM.characterDataInfo.knightMaxHpLv].HpCost)
        {
            GameController.Instance.SubtractGold((int)DM.datasheet.sheets[0].list[DM.characterDataInfo.knightMaxHpLv].HpCost);
            LoadEffectGameobject(effectList[(int)Effects.UpgradeEffect], GameController.Instance.knight.tr_Heal, "Upgrade", null);
            knightButtonClick[(int)Upgrade.HP].SetTrigger("ButtonClick");
            CharacterManager.Instance.knightStatus.MaxHp += (int)(DM.datasheet.sheets[0].list[DM.characterDataInfo.knightMaxHpLv + 1].pHp - (DM.datasheet.sheets[0].list[DM.characterDataInfo.knightMaxHpLv].pHp));
            // Raising CurrentMaxHp makes Knight add the gain to current HP; max 1000 to 1100 lifts
            // 700 HP to 800.
            GameController.Instance.knight.CurrentMaxHp = CharacterManager.Instance.knightStatus.SumHp();
            DM.characterDataInfo.knightMaxHpLv++;
            AchivementManager.Instance.achiveList[(int)BOARD.UPGRADEHP]++;
        }
        else
        {
            knightButtonClick[(int)Upgrade.HP].SetTrigger("Full");
            SoundManager.Instance.PlaySound("StorageFull");
        }
        UIManager.Instance.UpdateUI();
    }

    public void Upgrade_HealCoolTimeUp()
    {
        if (GameController.Instance.isPopup)
        {
            return;
        }

        // Capped at 99; the cooldown is set from the next level's row, as KnightInit reads the row
        // of the level.
        if (DM.characterDataInfo.healCoolTimeLv >= 99)
        {
            SoundManager.Instance.PlaySound("StorageFull");
            knightButtonClick[(int)Upgrade.HealTime].SetTrigger("Full");
            return;
        }
        if (DM.gameDataInfo.gold >= (int)DM.datasheet.sheets[0].list[DM.characterDataInfo.healCoolTimeLv].cost_Heal)
        {
            GameController.Instance.SubtractGold((int)DM.datasheet.sheets[0].list[DM.characterDataInfo.healCoolTimeLv].cost_Heal);
            LoadEffectGameobject(effectList[(int)Effects.UpgradeEffect], GameController.Instance.knight.tr_Heal, "Upgrade", null);
            knightButtonClick[(int)Upgrade.HealTime].SetTrigger("ButtonClick");
            // Sets the next row's value directly instead of adding a difference as the other
            // upgrades do.
            CharacterManager.Instance.knightStatus.KnightHealCooltime = DM.datasheet.sheets[0].list[DM.characterDataInfo.healCoolTimeLv + 1].p_Heal;
            DM.characterDataInfo.healCoolTimeLv++;
            AchivementManager.Instance.achiveList[(int)BOARD.UPGRADECOOL]++;
        }
        else
        {
            knightButtonClick[(int)Upgrade.HealTime].SetTrigger("Full");
            SoundManager.Instance.PlaySound("StorageFull");
        }
        UIManager.Instance.UpdateUI();
    }

    public void ResetBuff()
    {
        // Does nothing if no buff is marked, so repeated calls are harmless.
        if (!isBuff)
        {
            return;
        }

        isBuff = false;
        UIManager.Instance.isBuffTimer = false;
    }
}
