using UnityEngine;

/// <summary>
/// The item table asset DataManager holds. The scripts read none of its rows: item names, sprites
/// and descriptions come from SpriteManager.
/// </summary>
public class ItemInfoSheet : ScriptableObject
{
}
