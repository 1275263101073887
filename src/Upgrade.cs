/// <summary>
/// Upgrade buttons, the indices of AbilityManager.knightButtonClick and UIManager's level texts.
/// </summary>
public enum Upgrade
{
    Damage,
    HP,
    HealTime
}
