/// <summary>
/// Skill slots of UIManager.cooltimeText and UIManager.buffImage.
/// </summary>
public enum Buff
{
    KnightHeal,
    KnightCritical
}
