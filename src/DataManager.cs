using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

#if UNITY_ANDROID || UNITY_IOS
using UnityEngine.Apple.ReplayKit;
#endif

    [System.Serializable]
    public class EquipmentDataInfo
    {
        public int itemIndex;
        public int itemType;
        public bool isUse;
        public int rank;
        public int upgradeLv;
        public EquipmentDataInfo(int index, int type, bool use, int rank, int lv)
        {
            itemIndex = index;
            itemType = type;
            isUse = use;
            this.rank = rank;
            upgradeLv = lv;
        }
    }

    [System.Serializable]
    public class HuntDataInfo
    {
        public int m_index;
        public float time;
        public bool isHunting;
        public HuntDataInfo(int index, float time, bool hunt)
        {
            m_index = index;
            this.time = time;
            isHunting = hunt;
        }
    }

    public class DataManager : MonoBehaviour
    {
        public DataSheet datasheet;
        public BossDataSheet bossDataSheet;
        public ItemInfoSheet itemInfoSheet;
        public EquipmentDataInfo[] equipmentList;
        public EquipmentDataInfo[] itemList;
        public int[] weaponNumList;
        public int[] accNumList;
        public int[] armorNumList;
        public int[] helmetNumList;

        //Game Info
        public GameDataInfo gameDataInfo = new GameDataInfo();
        public UserDataInfo[] userDataInfo = new UserDataInfo[1];
        public AchivementDataInfo achivementData = new AchivementDataInfo();

        //Character Info
        public CharacterDataInfo characterDataInfo = new CharacterDataInfo();

        static DataManager instance = null;

        public static DataManager Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            instance = this;
            weaponNumList = new int[100];
            accNumList = new int[36];
            armorNumList = new int[36];
            helmetNumList = new int[36];
        }

        #region 저장 및 불러오기
        [System.Serializable]
        public class UserDataInfo
        {
            public bool isFirstConnect;
            public bool isOneStepTutorial;
            public bool isTwoStepTutorial;
            public bool isThreeStepTutorial;
            public bool isFourStepTutorial;
            public bool isFiveStepTutorial;
            public bool isShareFacebook;       
            public bool isGameReview;
            public bool isSheHackedBefore; // 해킹 여부 세이브
            public bool isDeviceRooted; //루팅 여부 세이브
            //튜토리얼
            public int tutorialIndex;
            //게임의 기본 정보
            public int stageNum;
            public int stageStepNum;

            public int haveBossIndex;

            public double gold;
            public int redSpirit;
            public int itemKey;
            public double dismantle;
            public bool isAuto;
            public float dismantlePercent;
            
            // 업적
            public int killMonster;
            public int growDmgCount;
            public int growDefCount;
            public int growSpeedCount;
            public int growHpCount;
            public int growHealAmountCount;
            
            public int viewAdCount;
            public int clearBossStageCount;
            
            public int openBlackCount;
            public int openWhiteCount;
            public int openGreenCount;
            public int openWoodCount;
            
            public int useSkillCount;
            public int touchCount;
            public int sellCount;
            public int gainWeaponCount;
            public int gainArmorCount;
            public int gainHelmetCount;
            public int gainAccCount;
            
            // 캐릭터
            public int knightDamageLv;
            public int knightMaxHpLv;
            public int healCoolTimeLv;
            public int knightGoldBonus;
            
            // 장비
            public EquipmentDataInfo[] equipmentDataInfo;
            public EquipmentDataInfo[] itemDataInfo;
            
            // 업적
            public AchivementDataInfo achivementDataInfo;
            
            // 스케줄러(헌팅)
            public HuntDataInfo[] huntDataInfo;

            public int[] weaponNumList;
            public int[] accNumList;
            public int[] armorNumList;
            public int[] helmetNumList;
        }

        [System.Serializable]
        public class GameDataInfo
        {
            public int tutorialIndex;
            public int stageNum = 1;
            public int stageStepNum = 1;

            public int haveBossIndex;
            public double gold;
            public int redSpirit;
            public int itemKey;
            public double dismantle;
            public float dismantlePercent;
            public bool isAuto;
            public bool isFirstConnect;
            public bool isOneStepTutorial;
            public bool isTwoStepTutorial;
            public bool isThreeStepTutorial;
            public bool isFourStepTutorial;
            public bool isFiveStepTutorial;
            public bool isShareFacebook;
            public bool isGameReview;         
            public bool isSheHackedBefore;
            public bool isDeviceRooted;

            public int StageNum
            {
                get { return stageNum; }
                set
                {
                    stageNum = value;
                    if (stageNum >= 1000)
                    {
                        stageNum = 1000;
                    }
                }
            }
            public int StageStepNum
            {
                get
                {
                    return stageStepNum;
                }
                set
                {
                    stageStepNum = value;
                    if(stageStepNum == 10)
                    {
                        SoundManager.Instance.PlayBGM("Boss");
                    }
                    if (stageStepNum > 10)
                    {
                        StageNum++;
                        stageStepNum = 1;
                    }

                }
            }
        }

        [System.Serializable]
        public class AchivementDataInfo
        {
            //몬스터
            public int killMonster;
            //업글
            public int growDmgCount;
            public int growHpCount;
            public int growHealAmountCount;
            //광고
            public int viewAdCount;
            //보스
            public int clearBossStageCount;
            //도감
            public int openBlackCount;
            public int openWhiteCount;
            public int openGreenCount;
            public int openWoodCount;
            //터치
            public int useSkillCount;
            public int touchCount;
            public int sellCount;
            public int gainWeaponCount;
            public int gainArmorCount;
            public int gainHelmetCount;
            public int gainAccCount;
            
            [SerializeField]
            public Achivement[] achivement = new Achivement[17];
        }

        [System.Serializable]
        public class CharacterDataInfo
        {
            public int knightDamageLv;
            public int knightMaxHpLv;
            public int healCoolTimeLv;
        }

        public static class JsonHelper
        {
            public static T[] FromJson<T>(string json)
            {
                Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
                return wrapper.items;
            }

            public static string ToJson<T>(T[] array)
            {
                Wrapper<T> wrapper = new Wrapper<T>();
                wrapper.items = array;
                return JsonUtility.ToJson(wrapper);
            }

            public static string ToJson<T>(T[] array, bool prettyPrint)
            {
                Wrapper<T> wrapper = new Wrapper<T>();
                wrapper.items = array;
                return JsonUtility.ToJson(wrapper, prettyPrint);
            }

            [System.Serializable]
            private class Wrapper<T>
            {
                public T[] items;
            }
        }

        //게임내 모든 정보 저장
        public void SaveGameData()
        {
            userDataInfo[0].isFirstConnect = gameDataInfo.isFirstConnect;
            userDataInfo[0].isOneStepTutorial = gameDataInfo.isOneStepTutorial;
            userDataInfo[0].isTwoStepTutorial = gameDataInfo.isTwoStepTutorial;
            userDataInfo[0].isThreeStepTutorial = gameDataInfo.isThreeStepTutorial;
            userDataInfo[0].isFourStepTutorial = gameDataInfo.isFourStepTutorial;
            userDataInfo[0].isFiveStepTutorial = gameDataInfo.isFiveStepTutorial;
            userDataInfo[0].isShareFacebook = gameDataInfo.isShareFacebook;         
            userDataInfo[0].isGameReview = gameDataInfo.isGameReview;
            userDataInfo[0].tutorialIndex = gameDataInfo.tutorialIndex;
            userDataInfo[0].stageNum = gameDataInfo.StageNum;
            userDataInfo[0].haveBossIndex = gameDataInfo.haveBossIndex;
            userDataInfo[0].gold = gameDataInfo.gold;
            userDataInfo[0].redSpirit = gameDataInfo.redSpirit;
            userDataInfo[0].itemKey = gameDataInfo.itemKey;
            userDataInfo[0].dismantle = gameDataInfo.dismantle;
            userDataInfo[0].dismantlePercent = gameDataInfo.dismantlePercent;
            userDataInfo[0].isAuto = gameDataInfo.isAuto;
            userDataInfo[0].achivementDataInfo = achivementData;
            userDataInfo[0].killMonster = achivementData.killMonster;
            userDataInfo[0].growDmgCount = achivementData.growDmgCount;
            userDataInfo[0].growHpCount = achivementData.growHpCount;
            userDataInfo[0].growHealAmountCount = achivementData.growHealAmountCount;
            userDataInfo[0].viewAdCount = achivementData.viewAdCount;
            userDataInfo[0].clearBossStageCount = achivementData.clearBossStageCount;
            userDataInfo[0].openBlackCount = achivementData.openBlackCount;
            userDataInfo[0].openWhiteCount = achivementData.openWhiteCount;
            userDataInfo[0].openGreenCount = achivementData.openGreenCount;
            userDataInfo[0].openWoodCount = achivementData.openWoodCount;
            userDataInfo[0].useSkillCount = achivementData.useSkillCount;
            userDataInfo[0].touchCount = achivementData.touchCount;
            userDataInfo[0].sellCount = achivementData.sellCount;
            userDataInfo[0].gainWeaponCount = achivementData.gainWeaponCount;
            userDataInfo[0].gainArmorCount = achivementData.gainArmorCount;
            userDataInfo[0].gainHelmetCount = achivementData.gainHelmetCount;
            userDataInfo[0].gainAccCount = achivementData.gainAccCount;
            userDataInfo[0].knightDamageLv = characterDataInfo.knightDamageLv;
            userDataInfo[0].knightMaxHpLv = characterDataInfo.knightMaxHpLv;
            userDataInfo[0].healCoolTimeLv = characterDataInfo.healCoolTimeLv;
            userDataInfo[0].weaponNumList = weaponNumList;
            userDataInfo[0].accNumList = accNumList;
            userDataInfo[0].armorNumList = armorNumList;
            userDataInfo[0].helmetNumList = helmetNumList;
            userDataInfo[0].equipmentDataInfo = equipmentList;
            userDataInfo[0].itemDataInfo = itemList;

            string json = JsonHelper.ToJson(userDataInfo, true);
            writeStringToFile(json, "UserDataInfo");
        }        

        public void LoadData()
        {
            string jsonData = readStringFromFile("UserDataInfo");
            if(jsonData == null)
            {                
              
                //데이터가 없다 == 처음 접속
                for (int i = 0; i < AchivementManager.Instance.achiveSlot.Length; i++)
                {

                    achivementData.achivement[i] = AchivementManager.Instance.achiveSlot[i].achive;
                }           

                SaveGameData();
            }
            else
            {
                //데이터가 있다 == 처음 접속이 아님
                UserDataInfo[] userDataInfo = JsonHelper.FromJson<UserDataInfo>(jsonData);

                gameDataInfo.isFirstConnect = userDataInfo[0].isFirstConnect;
                gameDataInfo.isOneStepTutorial = userDataInfo[0].isOneStepTutorial;
                gameDataInfo.isTwoStepTutorial = userDataInfo[0].isTwoStepTutorial;
                gameDataInfo.isThreeStepTutorial = userDataInfo[0].isThreeStepTutorial;
                gameDataInfo.isFourStepTutorial = userDataInfo[0].isFourStepTutorial;
                gameDataInfo.isFiveStepTutorial = userDataInfo[0].isFiveStepTutorial;
                gameDataInfo.isShareFacebook = userDataInfo[0].isShareFacebook;               
                gameDataInfo.isGameReview = userDataInfo[0].isGameReview;
                gameDataInfo.tutorialIndex = userDataInfo[0].tutorialIndex;
                gameDataInfo.StageNum = userDataInfo[0].stageNum;
                gameDataInfo.haveBossIndex = userDataInfo[0].haveBossIndex;
                gameDataInfo.gold = userDataInfo[0].gold;
                gameDataInfo.redSpirit = userDataInfo[0].redSpirit;
                gameDataInfo.itemKey = userDataInfo[0].itemKey;
                gameDataInfo.dismantle = userDataInfo[0].dismantle;
                gameDataInfo.dismantlePercent = userDataInfo[0].dismantlePercent;
                gameDataInfo.isAuto = userDataInfo[0].isAuto;

                achivementData = userDataInfo[0].achivementDataInfo;
                achivementData.killMonster = userDataInfo[0].killMonster;
                achivementData.growDmgCount = userDataInfo[0].growDmgCount;
                achivementData.growHpCount = userDataInfo[0].growHpCount;
                achivementData.growHealAmountCount = userDataInfo[0].growHealAmountCount;
                achivementData.viewAdCount = userDataInfo[0].viewAdCount;
                achivementData.clearBossStageCount = userDataInfo[0].clearBossStageCount;
                achivementData.openBlackCount = userDataInfo[0].openBlackCount;
                achivementData.openWhiteCount = userDataInfo[0].openWhiteCount;
                achivementData.openGreenCount = userDataInfo[0].openGreenCount;
                achivementData.openWoodCount = userDataInfo[0].openWoodCount;
                achivementData.useSkillCount = userDataInfo[0].useSkillCount;
                achivementData.touchCount = userDataInfo[0].touchCount;
                achivementData.sellCount = userDataInfo[0].sellCount;
                achivementData.gainWeaponCount = userDataInfo[0].gainWeaponCount;
                achivementData.gainArmorCount = userDataInfo[0].gainArmorCount;
                achivementData.gainHelmetCount = userDataInfo[0].gainHelmetCount;
                achivementData.gainAccCount = userDataInfo[0].gainAccCount;
                characterDataInfo.knightDamageLv = userDataInfo[0].knightDamageLv;
                characterDataInfo.knightMaxHpLv = userDataInfo[0].knightMaxHpLv;
                characterDataInfo.healCoolTimeLv = userDataInfo[0].healCoolTimeLv;
                equipmentList = userDataInfo[0].equipmentDataInfo;
                itemList = userDataInfo[0].itemDataInfo;
                weaponNumList = userDataInfo[0].weaponNumList;
                accNumList = userDataInfo[0].accNumList;
                armorNumList = userDataInfo[0].armorNumList;
                helmetNumList = userDataInfo[0].helmetNumList;
            }                     
        
        }

        #endregion

        /// <summary>
        /// 문자열을 인트로 형변환
        /// </summary>
        /// <param name="str"></param>
        private int Parsing(string str)
        {
            return int.Parse(str);
        }

        public string pathForDocumentsFile(string filename)
        {

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                string path = Application.persistentDataPath;
                return Path.Combine(path, filename);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                string path = Application.persistentDataPath;
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(path, filename);
            }
            else
            {
                string path = Application.dataPath;
                path = path.Substring(0, path.LastIndexOf('/'));
                return Path.Combine(path, filename);
            }
        }

        public void writeStringToFile(string str, string filename)
        {
            string path = pathForDocumentsFile(filename);
            File.WriteAllText(path, str);
        }

        public string readStringFromFile(string filename)
        {
            string path = pathForDocumentsFile(filename);
            if (File.Exists(path))
            {
                return File.ReadAllText(path);
            }
            else
            {
                return null;
            }
        }
    }
