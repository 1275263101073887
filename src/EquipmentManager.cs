using UnityEngine;

/// <summary>
/// The four equipped items, by item type (null where empty).
/// </summary>
public class EquipmentManager : MonoBehaviour
{
    public static EquipmentManager instance;

    public Equipment[] currentEquipment = new Equipment[4];

    private void Awake()
    {
        instance = this;
    }
}
