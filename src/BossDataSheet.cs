using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hunting table imported from Resources/BossDataSheet.csv, one row per boss in the order of
/// MonsterSpawnManager's boss list; Time is the hunt's length in seconds.
/// </summary>
public class BossDataSheet : ScriptableObject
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
        public int GainCoin;
        public int RubyAmount;
        public int Time;
    }
}
