/*
 * Copies an item's name, rank name, description and sprite into the popup's texts and image.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The item info popup's content.
/// </summary>
public class ItemInfoPopup : MonoBehaviour
{
    private static ItemInfoPopup instance;

    public static ItemInfoPopup Instance => instance;

    public Text nameText;
    public Text rankText;
    public Text descriptionText;
    public Image itemImage;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// equip must not be null, because each of its fields is read directly.
    /// </summary>
    public void PopupItemInfo(Equipment equip)
    {
        nameText.text = equip.itemName;
        rankText.text = equip.RankName;
        descriptionText.text = equip.description;
        itemImage.sprite = equip.Sprite;
    }
}
