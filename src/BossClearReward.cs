using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss clear popup's content.
/// </summary>
public class BossClearReward : MonoBehaviour
{
    public Text goldText;

    public void ShowUI(double gold)
    {
        goldText.text = $"{gold:N0}";
    }
}
