using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message to the player.
/// </summary>
public class MsgPopup : MonoBehaviour
{
    public static MsgPopup instance;

    public Text msgText;

    private void Awake()
    {
        instance = this;
    }

    public void SendPopupMassage(string msg)
    {
        msgText.text = msg;
    }
}
