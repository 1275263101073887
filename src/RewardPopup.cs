using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hunt reward popup: shows and gives the hunted boss's gold and red spirit.
/// </summary>
public class RewardPopup : MonoBehaviour
{
    public Text goldText;
    public Text redSpiritText;

    public void ShowRewardIcon(int bossIndex)
    {
        BossDataInfo info = DocumentManager.Instance.BossDataInfoList[bossIndex];
        goldText.text = $"{info.gainCoin:N0}";
        redSpiritText.text = info.rubyAmount.ToString();
        GameController.Instance.GainGold(info.gainCoin);
        GameController.Instance.GainRedSpirit(info.rubyAmount);
    }
}
