/// <summary>
/// What an achievement slot keeps across saves, stored in DataManager.AchivementDataInfo; its
/// progress is the matching counter of AchivementManager.achiveList.
/// </summary>
[System.Serializable]
public class Achivement
{
}
