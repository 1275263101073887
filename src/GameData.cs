/// <summary>
/// Fixed game settings.
/// </summary>
public static class GameData
{
    /// <summary>
    /// Past this stage the review button shows at load, until the game has been reviewed.
    /// </summary>
    public const int _ReviewStage = 20;
}
