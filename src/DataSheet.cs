using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The balance table imported from Resources/DataSheet.csv. Row i serves upgrade level i (costs
/// and knight stats) and stage i + 1 (monster stats).
/// </summary>
public class DataSheet : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    [System.Serializable]
    public class Param
    {
        public double costDmg;
        public float p_Dmg;
        public double HpCost;
        public float pHp;
        public double cost_Heal;
        public double m_Dmg;
        public double mHp;
        public double mGold;
        public double bossHp;
        public float p_Heal;
    }
}
