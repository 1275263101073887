using System.Collections;
using UnityEngine;

/// <summary>
/// A pooled monster of the stage. Activated by MonsterSpawnManager, it takes the stage's data,
/// hits the knight once a second and, at 0 HP, gives its reward and moves the step on.
/// </summary>
public class Monster : MonoBehaviour
{
    private MonsterData data;
    private double currentHp;
    private bool isDie;

    /// <summary>
    /// Set when the knight dies: the monster leaves at once, without reward.
    /// </summary>
    public bool IsDie
    {
        get { return isDie; }
        set
        {
            isDie = value;
            if (isDie)
                gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        data = CharacterManager.Instance.MonsterInit();
        currentHp = data.MaxHp;
        isDie = false;
        MonsterSpawnManager.Instance.monster = this;
        MonsterSpawnManager.Instance.isExist = true;
        HudManager.Instance.CalculationHud("Monster", currentHp, data.MaxHp);
        StartCoroutine(AttackKnight());
    }

    private void OnDisable()
    {
        if (MonsterSpawnManager.Instance.monster == this)
        {
            MonsterSpawnManager.Instance.monster = null;
            MonsterSpawnManager.Instance.isExist = false;
        }
    }

    private IEnumerator AttackKnight()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (!GameController.Instance.knight.isDie)
                GameController.Instance.knight.Hit(data.Damage);
        }
    }

    public void Hit(float damage)
    {
        if (isDie)
            return;

        currentHp -= damage;
        HudManager.Instance.CalculationHud("Monster", currentHp, data.MaxHp);
        if (currentHp <= 0)
            Die();
    }

    /// <summary>
    /// The boss of step 10 also counts a boss clear, is captured on every 60th stage, drops an
    /// item box on every 5th, and opens the boss clear popup before the stage moves on.
    /// </summary>
    private void Die()
    {
        isDie = true;
        DataManager.GameDataInfo info = DataManager.Instance.gameDataInfo;
        GameController.Instance.GainGold(data.HaveGold);
        ObjectPoolManager.instance.GetCoinPool(transform.position);
        AchivementManager.Instance.achiveList[0]++;

        if (info.StageStepNum == 10)
        {
            AchivementManager.Instance.achiveList[5]++;
            if (info.StageNum % 60 == 0)
                info.haveBossIndex++;
            if (info.StageNum % 5 == 0)
                ItemManager.Instance.MakeItemBox();
            PopupManager.Instance.ShowBossClearRewardPopup(data);
        }
        info.StageStepNum++;
        UIManager.Instance.UpdateUI();
        gameObject.SetActive(false);
    }
}
