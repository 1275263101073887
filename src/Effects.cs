/// <summary>
/// Indices of AbilityManager.effectPrefabs.
/// </summary>
public enum Effects
{
    HealEffect,
    CriEffect,
    UpgradeEffect
}
