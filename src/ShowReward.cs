using UnityEngine;
using UnityEngine.UI;

public class ShowReward : MonoBehaviour
{
    public Image image;
    public Text text;
    public Animator ani;

    void Start()
    {
        // Starts the popup hidden, so the animator begins in a known state before any reward
        // arrives.
        ani.SetBool("IsPopup", false);
    }

    public void GainReward(Sprite sprite, int amount)
    {
        ani.SetBool("IsPopup", true);
        // Sets a shared flag on the game controller while the popup is open; ClosePopup resets it.
        GameController.Instance.isPopup = true;
        SoundManager.Instance.PlaySound("Quest");
        image.sprite = sprite;
        text.text = amount.ToString();
    }

    public void ClosePopup()
    {
        ani.SetBool("IsPopup", false);
        GameController.Instance.isPopup = false;
    }
}
