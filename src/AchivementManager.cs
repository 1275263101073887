using UnityEngine;

/// <summary>
/// The achievement counters (achiveList, in BOARD order) and slots, moved in and out of
/// DataManager.achivementData around loading and saving.
/// </summary>
public class AchivementManager : MonoBehaviour
{
    private static AchivementManager instance;

    public static AchivementManager Instance => instance;

    public int[] achiveList = new int[17];
    public AchiveSlot[] achiveSlot;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Takes the counters and the slots from the loaded data.
    /// </summary>
    public void AchiveInit()
    {
        DataManager.AchivementDataInfo data = DataManager.Instance.achivementData;
        achiveList = new int[] {
            data.killMonster, data.growDmgCount, data.growHpCount, data.growHealAmountCount,
            data.viewAdCount, data.clearBossStageCount, data.openBlackCount, data.openWhiteCount,
            data.openGreenCount, data.openWoodCount, data.useSkillCount, data.touchCount,
            data.sellCount, data.gainWeaponCount, data.gainArmorCount, data.gainHelmetCount, data.gainAccCount
        };
        for (int i = 0; i < achiveSlot.Length; i++)
        {
            if (data.achivement[i] != null)
                achiveSlot[i].achive = data.achivement[i];
        }
    }

    /// <summary>
    /// Puts the counters and the slots back into the data that SaveGameData stores.
    /// </summary>
    public void SaveAchiveData()
    {
        DataManager.AchivementDataInfo data = DataManager.Instance.achivementData;
        data.killMonster = achiveList[0];
        data.growDmgCount = achiveList[1];
        data.growHpCount = achiveList[2];
        data.growHealAmountCount = achiveList[3];
        data.viewAdCount = achiveList[4];
        data.clearBossStageCount = achiveList[5];
        data.openBlackCount = achiveList[6];
        data.openWhiteCount = achiveList[7];
        data.openGreenCount = achiveList[8];
        data.openWoodCount = achiveList[9];
        data.useSkillCount = achiveList[10];
        data.touchCount = achiveList[11];
        data.sellCount = achiveList[12];
        data.gainWeaponCount = achiveList[13];
        data.gainArmorCount = achiveList[14];
        data.gainHelmetCount = achiveList[15];
        data.gainAccCount = achiveList[16];
        for (int i = 0; i < achiveSlot.Length; i++)
            data.achivement[i] = achiveSlot[i].achive;
    }
}
