/*
 * Shows a randomly chosen line of TextManager.TIP in tipText, reached through the instance that
 * Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a tip line of TextManager.TIP.
/// </summary>
public class GameTip : MonoBehaviour
{
    private static GameTip instance;

    public static GameTip Instance => instance;

    public Text tipText;

    private void Awake()
    {
        instance = this;
    }

    public void OpenTop()
    {
        // The integer Range leaves out its upper bound, so the index stays between 0 and
        // TIP.Length - 1.
        tipText.text = TextManager.TIP[Random.Range(0, TextManager.TIP.Length)];
    }
}
