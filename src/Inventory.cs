using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bag, kept in step with DataManager.itemList for the save.
/// </summary>
public class Inventory : MonoBehaviour
{
    public static Inventory instance;

    public int space = 20;
    public List<Equipment> items = new List<Equipment>();
    public Equipment popupEquip;

    private void Awake()
    {
        instance = this;
    }

    public bool CheckInvenSpace()
    {
        return items.Count < space;
    }

    /// <summary>
    /// Adds a gained item and counts it in its type's gain achievement.
    /// </summary>
    public void AddEquip(Equipment equip)
    {
        items.Add(equip);
        AchivementManager.Instance.achiveList[13 + equip.itemType]++;
        DataManager.Instance.itemList = items.ConvertAll(item => item.ToDataInfo()).ToArray();
        InventoryUI.Instance.UpdateUI();
    }

    public void PopupEquipDataInfo(Equipment equip)
    {
        popupEquip = equip;
    }
}
