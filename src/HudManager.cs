using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HP bars of the knight and the monster.
/// </summary>
public class HudManager : MonoBehaviour
{
    private static HudManager instance;

    public static HudManager Instance => instance;

    public Image knightHpBar;
    public Image monsterHpBar;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// "Knight" and "Monster" fill their bar to current / max; "Reset" fills both.
    /// </summary>
    public void CalculationHud(string kind, double current, double max)
    {
        if (kind == "Knight")
            knightHpBar.fillAmount = (float)(current / max);
        else if (kind == "Monster")
            monsterHpBar.fillAmount = (float)(current / max);
        else if (kind == "Reset")
        {
            knightHpBar.fillAmount = 1;
            monsterHpBar.fillAmount = 1;
        }
    }
}
