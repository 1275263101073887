using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the bag in its slots; a slot's click opens its item's info popup.
/// </summary>
public class InventoryUI : MonoBehaviour
{
    private static InventoryUI instance;

    public static InventoryUI Instance => instance;

    public Image[] slots;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Fills the bag and the equipped items from the loaded data, counting nothing.
    /// </summary>
    public void LoadEquipData()
    {
        DataManager DM = DataManager.Instance;
        Inventory.instance.items.Clear();
        foreach (EquipmentDataInfo info in DM.itemList)
            Inventory.instance.items.Add(new Equipment(info));
        foreach (EquipmentDataInfo info in DM.equipmentList)
            EquipmentManager.instance.currentEquipment[info.itemType] = new Equipment(info);
        UpdateUI();
    }

    public void UpdateUI()
    {
        List<Equipment> items = Inventory.instance.items;
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].enabled = i < items.Count;
            slots[i].sprite = i < items.Count ? items[i].Sprite : null;
        }
    }

    public void ClickSlot(int index)
    {
        List<Equipment> items = Inventory.instance.items;
        PopupManager.Instance.ShowItemInfoPopup(index < items.Count ? items[index] : null);
    }
}
