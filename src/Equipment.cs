/*
 * Builds an item either fresh from a rank and type or from saved EquipmentDataInfo. Both
 * constructors end in the private one, which picks the rank's box cover and looks up the sprite,
 * name and description by type name and item index. ToDataInfo turns the item back into the saved
 * form.
 */
using UnityEngine;

/// <summary>
/// An item of the bag or an equipped one. Rank 0 to 3, type 0 to 3 (weapon, armor, helmet,
/// accessory); name, sprite and description come from SpriteManager.
/// </summary>
public class Equipment
{
    private static readonly string[] RANK_NAME = { "일반", "고급", "희귀", "전설" };
    private static readonly string[] TYPE_NAME = { "Weapon", "Armor", "Helmet", "Accessory" };

    public int rank;
    public bool isUse;
    public int itemType;
    public int upgradeLv;
    public string itemName;
    public string description;
    public Sprite Sprite;
    public Sprite cover;

    public int ItemIndex { get; private set; }

    public string RankName => RANK_NAME[rank];

    /// <summary>
    /// isRandom draws the item over its type's count.
    /// </summary>
    public Equipment(int rank, bool isUse, int itemType, bool isRandom)
        : this(rank, isUse, itemType, isRandom ? Random.Range(0, TypeCount(itemType)) : 0, 0)
    {
    }

    public Equipment(EquipmentDataInfo info)
        : this(info.rank, info.isUse, info.itemType, info.itemIndex, info.upgradeLv)
    {
    }

    private Equipment(int rank, bool isUse, int itemType, int itemIndex, int upgradeLv)
    {
        this.rank = rank;
        this.isUse = isUse;
        this.itemType = itemType;
        this.upgradeLv = upgradeLv;
        ItemIndex = itemIndex;
        cover = ItemManager.Instance.itemBoxImage[rank];
        SpriteInfo info = SpriteManager.Instance.GetSprite(TYPE_NAME[itemType], itemIndex);
        // With no matching sprite entry, Sprite, itemName and description stay null.
        if (info != null)
        {
            Sprite = info.sprite;
            itemName = info.itemName;
            description = info.description;
        }
    }

    public EquipmentDataInfo ToDataInfo()
    {
        return new EquipmentDataInfo(ItemIndex, itemType, isUse, rank, upgradeLv);
    }

    private static int TypeCount(int itemType)
    {
        DataManager DM = DataManager.Instance;
        // The lists follow itemType 0 to 3, so a random armor (type 1) draws its index from 0 to
        // armorNumList.Length - 1, since the int Random.Range excludes its upper bound.
        int[][] lists = { DM.weaponNumList, DM.armorNumList, DM.helmetNumList, DM.accNumList };
        return lists[itemType].Length;
    }
}
