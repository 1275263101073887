using UnityEngine;

/// <summary>
/// One achievement's slot in the achievement menu.
/// </summary>
public class AchiveSlot : MonoBehaviour
{
    public Achivement achive;
}
