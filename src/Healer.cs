using UnityEngine;

/// <summary>
/// The healer beside the knight; the heal skill plays its animation.
/// </summary>
public class Healer : MonoBehaviour
{
    private Animator ani;

    private void Awake()
    {
        ani = GetComponentInChildren<Animator>();
    }

    private void Start()
    {
        GameController.Instance.healer = this;
    }

    public void Heal()
    {
        ani.SetTrigger("Heal");
    }
}
