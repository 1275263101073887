/*
 * Spawns an item box at the drop point, choosing its sprite from the current stage number.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public Sprite[] itemBoxImage;
    public GameObject boxPrefab;
    public Transform itemDropPos;

    private static ItemManager instance;

    public static ItemManager Instance => instance;

    private void Awake()
    {
        instance = this;
    }

    public void MakeItemBox()
    {
        GameObject box = Instantiate(boxPrefab);
        int num = BoxImageIndex();
        box.GetComponent<SpriteRenderer>().sprite = itemBoxImage[num];
        box.transform.position = itemDropPos.position;
    }

    private int BoxImageIndex()
    {
        int num;
        // Stages 0 to 10 use sprite 0, stages 11 to 20 use sprite 1, and anything else, including
        // negative stages, uses sprite 2. Stage 15 gives 1, so itemBoxImage needs three entries.
        if (DataManager.Instance.gameDataInfo.StageNum >=0 && DataManager.Instance.gameDataInfo.StageNum <= 10)
        {
            num = 0;
        }
        else if (DataManager.Instance.gameDataInfo.StageNum > 10 && DataManager.Instance.gameDataInfo.StageNum <= 20)
        {
            num = 1;
        }
        else
        {
            num = 2;
        }
        return num;
    }
}
