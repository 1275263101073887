using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#if UNITY_ANDROID || UNITY_IOS
using UnityEngine.Apple.ReplayKit;
#endif
   
[System.Serializable]
    public class BossDataInfo
    {
        public int indexNum;
        public int gainBox;
        public int gainCoin;
        public int rubyAmount;
        public int time;
        public bool isHunting;
    }

    public class DocumentManager : MonoBehaviour
    {
        public Image[] nowHunting;
        public Image[] coverBlack;

        public List<BossDataInfo> BossDataInfoList = new List<BossDataInfo>();
        public MonsterDocument[] monsterDocument;

        static DocumentManager instance = null;

        public static DocumentManager Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            for (int i = 0; i < monsterDocument.Length; i++)
            {
                BossDataInfoList.Add(LoadBossData(i));

                monsterDocument[i].monsterName = TextManager.MONSTER_NAME[i];
                monsterDocument[i].subscription = TextManager.MONSTER_SBSCRIPTION[i];
            }

        }

        public BossDataInfo LoadBossData(int index)
        {
            BossDataInfo datainfo = new BossDataInfo();

            if (DataManager.Instance.bossDataSheet != null)
            {
                datainfo.indexNum = index;
                datainfo.gainCoin = DataManager.Instance.bossDataSheet.sheets[0].list[index].GainCoin;
                datainfo.rubyAmount = DataManager.Instance.bossDataSheet.sheets[0].list[index].RubyAmount;
                datainfo.time = DataManager.Instance.bossDataSheet.sheets[0].list[index].Time;
            }
            return datainfo;
        }

        public void ShowHaveBossList()
        {
            int num = DataManager.Instance.gameDataInfo.haveBossIndex;
            if(num > 15)
            {
                num = 15;
            }

            for(int i =0; i< num; i++)
            {
                coverBlack[i].enabled = false;
            }
        }

        public void CheckHunt()
        {
            for (int i = 0; i < BossDataInfoList.Count; i++)
            {
                if (BossDataInfoList[i].isHunting)
                {
                    nowHunting[i].enabled = true;
                }
                else
                {
                    nowHunting[i].enabled = false;
                }
            }
        }
    }
