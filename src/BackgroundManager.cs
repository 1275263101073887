/*
 * Keeps one hidden copy of each background prefab and shows the copy that matches the current
 * stage. Start builds the copies under the scene object named "BackGrounds". CreateBackground
 * relies on those copies, so it has to run after Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundManager : MonoBehaviour
{
    static BackgroundManager instance = null;

    public GameObject[] backgrounds;

    private List<GameObject> back = new List<GameObject>();

    public static BackgroundManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        for(int i =0;i < backgrounds.Length; i++)
        {
            GameObject backImage = Instantiate(backgrounds[i]);
            backImage.transform.parent = GameObject.Find("BackGrounds").transform;
            back.Add(backImage);
            back[i].SetActive(false);
        }
        
    }
    
    //스테이지 번호를 받아와 백그라운드 생성
    public void CreateBackground()
    {
        for(int i =0; i<back.Count; i++)
        {
            back[i].SetActive(false);
        }
        // The stage number wraps over ten copies. Stage 23 shows copy 3 and stage 30 shows copy 0,
        // so the list needs entries up to index 9.
        int backgroundIndex = DataManager.Instance.gameDataInfo.StageNum % 10;
        back[backgroundIndex].SetActive(true);
    }
}
