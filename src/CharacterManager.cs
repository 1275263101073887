/*
 * Builds the healer and knight objects and works out monster stats for each stage from the first
 * sheet of the data sheet that DataManager holds. KnightInit picks sheet rows by the knight's
 * upgrade levels, fills KnightStatus, and then spawns the knight. KnightStatus adds equipment
 * bonuses on top of those base values. MonsterInit picks a row by the current stage and scales it
 * up on boss steps. Every lookup goes through DataManager.Instance, so that instance must exist
 * and hold loaded data first.
 */
using UnityEngine;

public class MonsterData
{
    public double MaxHp;
    public int Damage;
    public double HaveGold;
}

public class CharacterManager : MonoBehaviour
{
    public Vector3 startPos = new Vector3(-6f, 0.15f, 0);
    public Vector3 healerStartPos = new Vector3(-3f,0.25f,0);

    public GameObject healerPrefab;
    public GameObject knightPrefab;

    GameObject healerGameObject;
    GameObject knightGameObject;

    public KnightStatus knightStatus = new KnightStatus();

    static CharacterManager instance = null;

    public class KnightStatus
    {
        float equipDamage;
        public float equipHp;
        float equipDefence;
        public float EquipCriChance;
        public float EquipCriDamage;
        public float AttackDamage;
        public float MaxHp;
        public float equipSpeed = 1f;
        /// <summary>
        /// KnightInit overwrites this default with the heal cooldown value from the data sheet.
        /// </summary>
        float knightHealCooltime = 30f;
        float buffTime = 3f;
        public float equipBuffTime;
        public float AttackCriticalChance;
        public float AttackCriticalDamage = 100; // 기본 공격 크리티컬 데미지
        public float goldBonus;

        public float EquipDamage
        {
            get
            {
                return equipDamage;

            }
            set
            {
                equipDamage = value;
            }
        }
        public float EquipHp
        {
            get
            {
                return equipHp;

            }
            set
            {
                equipHp = value;
            }
        }

        public float BuffTime
        {
            get
            {
               // The base of 3 seconds is extended by equipment. For example, an equipBuffTime of
               // 1.5 gives 4.5.
               return buffTime + equipBuffTime;               
            }
        }

        public float AttackSpeed
        {
            get
            {
                // This converts a speed multiplier into the time between attacks. A speed of 1
                // gives 1 and a speed of 2 gives 0.5. Because this is float division, a speed of 0
                // gives positive infinity.
                return 1 / equipSpeed;
            }
        }
       

        public float EquipDefence
        {
            get
            {
                return equipDefence;

            }
            set
            {
                equipDefence = value;
            }
        }

        public float SumDamage()
        {
            // EquipDamage is a percentage bonus. An AttackDamage of 50 with an EquipDamage of 20
            // gives 50 + 10 = 60.
            return AttackDamage + AttackDamage * (EquipDamage / 100);
        }

        public float SumHp()
        {
            // This uses the same percentage rule as damage. A MaxHp of 200 with an EquipHp of 25
            // gives 250.
            return MaxHp + (MaxHp * EquipHp / 100);
        }

        public float SumCriChance()
        {
           
            return EquipCriChance + AttackCriticalChance;
        }

        public float SumCriDamage()
        {
            return EquipCriDamage + AttackCriticalDamage;
        }

        public float KnightHealCooltime
        {
            get
            {
                return knightHealCooltime;
            }
            set
            {
                knightHealCooltime = value;
            }
        }
    }


    public static CharacterManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    //힐러 생성
    public void HealerInit()
    {
        healerGameObject = Instantiate(healerPrefab);
        healerGameObject.transform.position = healerStartPos;
    }

    //나이트 생성 및 초기화
    public void KnightInit()
    {
        
        // Each upgrade level is used directly as a row index, so level 0 reads the first row. The
        // damage, HP and heal columns are each read from the row of their own level.
        knightStatus.AttackDamage = DataManager.Instance.datasheet.sheets[0].list[DataManager.Instance.characterDataInfo.knightDamageLv].p_Dmg;
        knightStatus.MaxHp = DataManager.Instance.datasheet.sheets[0].list[DataManager.Instance.characterDataInfo.knightMaxHpLv].pHp;
        knightStatus.KnightHealCooltime = DataManager.Instance.datasheet.sheets[0].list[DataManager.Instance.characterDataInfo.healCoolTimeLv].p_Heal;
                
        knightGameObject = Instantiate(knightPrefab);
        knightGameObject.transform.position = startPos;
        knightGameObject.name = "Knight";
    }

    public MonsterData MonsterInit()
    {       
        MonsterData monsterData = new MonsterData();
        DataSheet datasheet = DataManager.Instance.datasheet;
        // Stage numbers start at 1, so the row read is index - 1. Stage 1 reads row 0.
        int index = DataManager.Instance.gameDataInfo.StageNum;
        
        // Steps 1 to 9 fight normal monsters with mHp. Step 10 fights a boss that uses bossHp and
        // extra multipliers.
        if (DataManager.Instance.gameDataInfo.stageStepNum != 10)
        {
            
            monsterData.Damage = (int)datasheet.sheets[0].list[index - 1].m_Dmg;
            monsterData.MaxHp = datasheet.sheets[0].list[index - 1].mHp;
            monsterData.HaveGold = datasheet.sheets[0].list[index - 1].mGold;      

        }
        else
        {
            // Every 60th stage gets a stronger boss. Stage 59 uses 1.3 times the damage, the plain
            // bossHp and 10 times the gold. Stage 60 uses 1.6 times the damage, 1.7 times bossHp
            // and 20 times the gold.
            if (index % 60 != 0)
            {              
                // The float product is truncated by the int cast. An m_Dmg of 10 gives 13, and 11
                // gives 14 (from 14.3).
                monsterData.Damage = (int)(datasheet.sheets[0].list[index - 1].m_Dmg * 1.3f);
                monsterData.MaxHp = datasheet.sheets[0].list[index - 1].bossHp;
                monsterData.HaveGold = datasheet.sheets[0].list[index - 1].mGold * 10d;             
            }
            else
            {
                monsterData.Damage = (int)(datasheet.sheets[0].list[index - 1].m_Dmg * 1.6f);
                monsterData.MaxHp = datasheet.sheets[0].list[index - 1].bossHp * 1.7f;
                monsterData.HaveGold = datasheet.sheets[0].list[index - 1].mGold * 20d;
            }

        }

        return monsterData;
    }


}
