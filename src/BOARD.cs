/// <summary>
/// Indices of AchivementManager.achiveList, in the order of TextManager.ACHIVE_NAME.
/// </summary>
public enum BOARD
{
    UPGRADE = 1,
    UPGRADEHP = 2,
    UPGRADECOOL = 3,
    CRICOUNT = 10
}
