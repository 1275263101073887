using UnityEngine;

/// <summary>
/// Holds a dialog and starts it in DialogManager.
/// </summary>
public class DialogTrigger : MonoBehaviour
{
    public Dialog dialog;

    public void TriggerDialog()
    {
        DialogManager.Instance.StartDialog(dialog);
    }
}
