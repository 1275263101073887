/*
 * Checks the knight's upgrades, heal, berserk buff and currency commands. Each test starts its own
 * session, some from a save edited through StartSaved. The tests then send command strings through
 * Run and read back game state and the screen text from Show. Assertions sit between waits so that
 * timed states, such as cooldown texts, floating numbers and buff dialogs, are caught while they
 * last.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests : GameTest
{
    /// <summary>
    /// A sound counts only while a source whose name ends in "_" plus the sound is still playing
    /// when checked, so this must be asked soon after the action.
    /// </summary>
    private static bool Played(string sound) =>
        Object.FindObjectsOfType<AudioSource>().Any(a => a.name.EndsWith("_" + sound) && a.isPlaying);

    private static CharacterManager.KnightStatus Status => CharacterManager.Instance.knightStatus;

    [Fact]
    public void UpgradesTakeTheCostAndSetTheNextRowsStat()
    {
        // With 1000 gold, the three upgrades below cost 10, 10 and 100, which leaves the 880
        // checked at the end.
        StartSaved(data => data.gold = 1000);
        // Row n of the first sheet holds the stats for level n, so row 1 is what each first
        // upgrade must set.
        var list = DataManager.Instance.datasheet.sheets[0].list;
        Run("wait 3", "call AbilityManager Upgrade_KnightDamage");
        Assert.Equal(990, Info.gold);
        Assert.Equal(list[1].p_Dmg, Status.AttackDamage);
        Assert.Equal(1, AchivementManager.Instance.achiveList[(int)BOARD.UPGRADE]);
        Assert.Contains("DamageLevelText: Lv 1", Show());
        Assert.Contains("DamageCostText: " + list[1].costDmg, Show());

        // Waits until the knight has been hit, so its current HP is below max and the HP upgrade
        // is seen adding the gap between rows rather than just filling the bar.
        WaitFor(() => HudManager.Instance.knightHpBar.fillAmount < 1);
        string hp = GameObject.Find("HudText").GetComponent<UnityEngine.UI.Text>().text.Split(' ')[0];
        Run("call AbilityManager Upgrade_KnightMaxHpUp", "wait 0.02");
        Assert.Equal(list[1].pHp, Status.MaxHp);
        // If the HUD showed 80 and rows 0 and 1 give 100 and 110 HP, the line must read "HudText:
        // 90 / 110".
        Assert.Equal($"HudText: {int.Parse(hp) + list[1].pHp - list[0].pHp} / {list[1].pHp}", Show().Split("\n")[0]);

        Run("call AbilityManager Upgrade_HealCoolTimeUp");
        Assert.Equal(list[1].p_Heal, Status.KnightHealCooltime);
        Assert.Equal(1000 - 10 - 10 - 100, Info.gold);
        // Each of the three upgrade kinds is counted once, in achievement slots 1 to 3.
        Assert.Equal(new[] { 1, 1, 1 }, AchivementManager.Instance.achiveList.Skip(1).Take(3));
    }

    [Fact]
    public void UpgradesRefuseWithoutGoldAtTheCapAndUnderAPopup()
    {
        // Five gold affords no upgrade. Heal level 99 is refused while damage level 99 can still
        // go to 100, so 99 is the cap for one stat and not the other.
        StartSaved(data => { data.gold = 5; data.healCoolTimeLv = 99; data.knightDamageLv = 99; });
        Run("call AbilityManager Upgrade_KnightMaxHpUp", "call AbilityManager Upgrade_HealCoolTimeUp");
        Assert.Equal(5, Info.gold);
        Assert.Equal(99, DataManager.Instance.characterDataInfo.healCoolTimeLv);
        Assert.Equal(new[] { "Full" }, AbilityManager.Instance.knightButtonClick[(int)Upgrade.HP].triggers);
        Assert.Equal(new[] { "Full" }, AbilityManager.Instance.knightButtonClick[(int)Upgrade.HealTime].triggers);
        Assert.True(Played("StorageFull"));

        // The gold is now enough, so the only thing refusing the damage upgrade is the open quit
        // popup.
        Run("call GameController GainGold 100000", "call PopupManager ShowQuitPopup", "call AbilityManager Upgrade_KnightDamage");
        Assert.Equal(99, DataManager.Instance.characterDataInfo.knightDamageLv);
        var effects = ObjectPoolManager.instance.pool_Effect.ToList();
        Run("call PopupManager EndQuitPopup", "call AbilityManager Upgrade_KnightDamage");
        // Uses Object's bool conversion: every effect pooled before the level-100 upgrade must be
        // destroyed, and the pool then starts with a new AttackEffect1 clone.
        Assert.DoesNotContain(effects, effect => effect);
        Assert.Equal(100, DataManager.Instance.characterDataInfo.knightDamageLv);
        Assert.Equal("AttackEffect1(Clone)", ObjectPoolManager.instance.pool_Effect[0].name);
    }

    [Fact]
    public void HealRestoresWhatIsMissingAndLocksTheButtonForTheCooldown()
    {
        StartGame();
        // At full HP the heal is not spent, so the button stays usable.
        Run("call AbilityManager Healing");
        Assert.True(AbilityManager.Instance.healButton.interactable);
        WaitFor(() => HudManager.Instance.knightHpBar.fillAmount < 0.9f);
        Run("wait 0.02", "call PopupManager ShowQuitPopup", "call AbilityManager Healing");
        Assert.True(AbilityManager.Instance.healButton.interactable);
        string[] hud = GameObject.Find("HudText").GetComponent<UnityEngine.UI.Text>().text.Split(" / ");
        float hp = float.Parse(hud[0]), max = float.Parse(hud[1]);
        // Requires more than 40% of max HP to be left, so the heal amount is read from a knight
        // that is still alive.
        Assert.True(max - hp < max * 0.6f);
        Run("call PopupManager EndQuitPopup", "call AbilityManager Healing");
        Assert.Contains("Heal", GameController.Instance.healer.GetComponent<Animator>().triggers);
        Assert.False(AbilityManager.Instance.healButton.interactable);
        // After 0.05 s, HP is full and the 30-second cooldown shows one decimal.
        Run("wait 0.05");
        Assert.Contains($"HudText: {max} / {max}", Show());
        Assert.Contains("HealCoolTimeText: 29.9", Show());
        // The green floating number is the healed amount rounded with N0, for example max 100 and
        // hp 73.4 give "27".
        Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.name == "FloatingText" && t.color.g == 1 && t.color.r == 0 && t.text == $"{max - hp:N0}");
        Run("wait 30");
        Assert.True(AbilityManager.Instance.healButton.interactable);
        Assert.Equal(0, UIManager.Instance.buffImage[(int)Buff.KnightHeal].fillAmount);
    }

    [Fact]
    public void BerserkMakesEveryHitCriticalThenRunsItsCooldown()
    {
        StartGame();
        WaitFor(() => MonsterSpawnManager.Instance.monster != null);
        Run("call AbilityManager IncreaseCriticalChance");
        Assert.Equal(100, Status.SumCriChance());
        Assert.Equal(1, AchivementManager.Instance.achiveList[(int)BOARD.CRICOUNT]);
        Assert.Contains("BuffDialogText: 미쳐라.날뛰어라", Show());
        Assert.False(AbilityManager.Instance.criticalButton.interactable);
        Run("wait 1.2");
        // A crit shows as a floating text coloured like Color.yellow (1, 0.92, 0.016), which is
        // why the red, green and blue bounds are checked this way.
        Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.name == "FloatingText" && t.color.b < 0.1f && t.color.r == 1 && t.color.g > 0.9f);
        Run("wait 1");
        Assert.DoesNotContain("BuffDialogText", Show());
        Run("wait 1");
        // About three seconds in, the buff is over and the chance is back to 0, while the cooldown
        // timer keeps running.
        Assert.Equal(0, Status.SumCriChance());
        Assert.True(UIManager.Instance.isBuffTimer);
        Assert.Contains("CriticalCoolTimeText: 14", Show());
        Run("wait 150");
        Assert.True(AbilityManager.Instance.criticalButton.interactable);
        Assert.False(AbilityManager.Instance.isBuffCriticalChance);
        Assert.False(UIManager.Instance.isBuffTimer);
    }

    [Fact]
    public void CurrenciesChangeTheHudAndRefuseWhatIsNotOwned()
    {
        StartGame();
        // After these commands there are 100 gold, 7 red spirit, 2 keys and 30 dismantle. Then
        // subtracting 8 spirit and 31 dismantle is refused, 2 keys drop to 0 and 40 gold leaves
        // 60.
        Run("call GameController GainGold 100", "call GameController GainRedSpirit 7", "call GameController GainKey 2", "call GameController GainDismantle 30");
        string screen = Show();
        Assert.Contains("CoinText: + 100", screen);
        Assert.Contains("RedSpiritText: 7", screen);
        Assert.Contains("KeyText: 2", screen);
        Assert.Contains("DismantleText: 30", screen);
        Run("call GameController SubtractRedSpirit 8", "call GameController SubtractKey 2", "call GameController SubtractGold 40", "call GameController SubtractDismantle 31");
        Assert.Equal((60d, 7, 0, 30d), (Info.gold, Info.redSpirit, Info.itemKey, Info.dismantle));
        Assert.Contains("CoinText: - 40", Show());
        Run("wait 0.6");
        Assert.DoesNotContain("CoinText", Show());

        // At 2e12 gold, any gain is refused and a message is shown instead.
        Info.gold = 2e12;
        Run("call GameController GainGold 1");
        Assert.Equal(2e12, Info.gold);
        Assert.Contains("MsgText: 더이상의 골드는 획득 불가능 합니다", Show());
    }
}
