/*
 * Keeps one inactive instance of every regular monster prefab and every boss prefab under
 * monsterCreatePos. A coroutine loop activates the right one whenever no monster is present. Start
 * fills both lists through MakeMonsterList, so the list order works as the lookup table: the stage
 * number modulo 60 picks a regular monster, and a stage that wraps to 0 picks a boss by the saved
 * boss index. SpawnInit must be called to start or restart the loop, and it refreshes the UI
 * first. The loop reads shared state from GameController and DataManager and never ends on its
 * own.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterSpawnManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so Instance stays null until this component has woken, and a second copy
    /// in the scene would replace it.
    /// </summary>
    private static MonsterSpawnManager instance;

    public static MonsterSpawnManager Instance {
        get {
            return instance;
        }
    }

    public Animator bossWarning;
    public Transform monsterCreatePos;
    public Monster monster;
    public bool isExist =false;

    /// <summary>
    /// Length of the countdown between spawn attempts once the loop runs; a spawn is tried only
    /// after the countdown drops to 0 or below.
    /// </summary>
    private float spawnTime = 0.05f;
    /// <summary>
    /// Boss pool, indexed by the saved boss index and filled in load order by DocumentMonsterLoad
    /// (15 entries).
    /// </summary>
    public List<GameObject> DicDocumentMonster = new List<GameObject>();
    /// <summary>
    /// Regular pool, indexed by stage number modulo 60 (60 entries); indices 20 and 51 hold
    /// separate instances of the same prefab.
    /// </summary>
    public List<GameObject> DicMonster = new List<GameObject>();

    private void Awake() {
        instance = this;
    }

    private void Start() { MakeMonsterList(); }

    public void SpawnInit() {
        UIManager.Instance.UpdateUI();
        // Stopping by name first keeps a single loop alive when SpawnInit is called again, because
        // the string form of StopCoroutine only matches coroutines started by name, as the next
        // line does.
        StopCoroutine("SpawnMonster");
        StartCoroutine("SpawnMonster");
    }

    private IEnumerator SpawnMonster() {
        float time = spawnTime;
        // The first spawn check comes no sooner than two seconds after a start or restart.
        yield return new WaitForSeconds(2);

        while(true) {
            // A spawn needs the countdown finished, no current monster, and the game neither
            // stopped, in the tutorial nor moving.
            if(time <= 0 && monster == null && !GameController.Instance.isGameStop && 
                !GameController.Instance.isTutorial && !GameController.Instance.isMoveGame) {
                time = spawnTime;
                if(monster != null)
                    monster.IsDie = true;

                // Stages past 59 wrap around: stage 125 gives 125 % 60 = 5, the sixth regular
                // monster, while stage 120 wraps to 0.
                int stageNum = DataManager.Instance.gameDataInfo.StageNum;
                if(DataManager.Instance.gameDataInfo.StageNum >= 60)
                    stageNum = DataManager.Instance.gameDataInfo.StageNum % 60;

                // Stage 0 and every multiple of 60 bring out a boss instead of a regular monster.
                if(stageNum == 0)
                    GetBossMonster().SetActive(true);
                else
                    GetMonster().SetActive(true);
            }

            // While the knight is dead the countdown is reset to 3 every frame, so the next spawn
            // comes about three seconds after the death flag clears.
            if(GameController.Instance.knight.isDie) {
                if(monster != null)
                    monster.IsDie = true;

                time = 3;
            }

            // The countdown drops by frame time because the loop yields exactly one frame per
            // pass.
            time -= Time.deltaTime;

            yield return null;
        }
    }

    public GameObject GetBossMonster() {
        int haveBossIndex = DataManager.Instance.gameDataInfo.haveBossIndex;
        // Clamps to the last of the 15 boss entries, so a saved index of 20 still shows entry 14.
        if(haveBossIndex >= 15)
            haveBossIndex = 14;
        return DicDocumentMonster[haveBossIndex];
    }

    public GameObject GetMonster() {
        int stageNum =DataManager.Instance.gameDataInfo.StageNum;
        if (DataManager.Instance.gameDataInfo.StageNum >= 60)
            stageNum = DataManager.Instance.gameDataInfo.StageNum % 60;

        // The modulo keeps stage numbers of 0 and up inside the 60 entries, indices 0 to 59.
        return DicMonster[stageNum];
    }

    public void MonsterLoad(string filename, string name) {
        // Loads the prefab by name from a Resources folder and clones it; the clone, not the
        // prefab, goes into the pool.
        GameObject localGameObject = Instantiate(Resources.Load(filename) as GameObject);
        // Passing false keeps the prefab's local position, so the clone sits relative to
        // monsterCreatePos.
        localGameObject.transform.SetParent(monsterCreatePos, false);
        localGameObject.layer = 10;
        localGameObject.name = name;
        // Pooled inactive until the spawn loop activates it.
        localGameObject.SetActive(false);
        // The order of appends fixes the index that GetMonster uses.
        DicMonster.Add(localGameObject);
    }

    public void DocumentMonsterLoad(string filename, string name) {
        GameObject localGameObject = Instantiate(Resources.Load(filename) as GameObject);
        localGameObject.transform.SetParent(monsterCreatePos, false);
        localGameObject.layer = 10;
        localGameObject.name = name;
        localGameObject.SetActive(false);
        DicDocumentMonster.Add(localGameObject);
    }

    /// <summary>
    /// The call order here is the stage table: the n-th MonsterLoad call, counting from 0, becomes
    /// the monster for stage n (mod 60), and the n-th DocumentMonsterLoad call becomes the boss for
    /// boss index n.
    /// </summary>
    void MakeMonsterList() {
        MonsterLoad("Duck", "오오리");
        MonsterLoad("Chicken", "꼬끼요");
        MonsterLoad("Cat", "냐엉이");
        MonsterLoad("Bird", "짹짹이");
        MonsterLoad("Squirrel", "다람이");
        MonsterLoad("Mushroom", "버섯돌이");
        MonsterLoad("Worm", "지롱이");
        MonsterLoad("Crab", "소라개");
        MonsterLoad("Frog", "개구락");
        MonsterLoad("Goat", "백염소");
        MonsterLoad("SlimeSmaller", "변종슬라임");
        MonsterLoad("Slug", "끈적이");
        MonsterLoad("EarthSmall", "스몰어스");
        MonsterLoad("Earth", "어스");
        MonsterLoad("Factory", "거석");
        MonsterLoad("Machine", "메르탱");
        MonsterLoad("Monolith", "석상괴");
        MonsterLoad("SlimeSquare", "스케어드");
        MonsterLoad("EarthSmaller", "용암해골");
        MonsterLoad("Shield", "방패냥");
        MonsterLoad("Scor", "전갈");
        MonsterLoad("Eye", "눈동이");
        MonsterLoad("EyeBall", "눈가리");
        MonsterLoad("Sentry", "눈까락지");
        MonsterLoad("SentryCopter", "센트리콥");
        MonsterLoad("Slime", "슬라임");
        MonsterLoad("SlimeSmall", "애기슬라임");
        MonsterLoad("Mask", "먼지구데기");
        MonsterLoad("Ptero", "피트로");
        MonsterLoad("Hare", "무션토깽");
        MonsterLoad("Mouth", "이빨괴물");
        MonsterLoad("Orb", "오브");
        MonsterLoad("Potion", "포션괴물");
        MonsterLoad("Air", "바람돌이");
        MonsterLoad("Ball", "식인식물");
        MonsterLoad("Beard", "흐물이");
        MonsterLoad("Bat", "블러드뱃");
        MonsterLoad("Weasel", "위셀");
        MonsterLoad("BatSmall", "박쥐");
        MonsterLoad("FlySkull", "익튜오스");
        MonsterLoad("WaterSmall", "파랑이");
        MonsterLoad("FireSmall", "빠이어");
        MonsterLoad("Ghost", "고스트");
        MonsterLoad("Sword", "쏘드");
        MonsterLoad("Lurker", "러커");
        MonsterLoad("Dog", "해골개");
        MonsterLoad("Head", "머가리");
        MonsterLoad("Disc", "외행성괴");
        MonsterLoad("Cloud", "흑운");
        MonsterLoad("Moth", "불나방");
        MonsterLoad("Klackon", "클랙콘");
        MonsterLoad("Scor", "전갈");
        MonsterLoad("Puddle", "썩은사과");
        MonsterLoad("Tentacle", "촉수");
        MonsterLoad("GreenWorm", "독사");
        MonsterLoad("Snake", "혀낼름");
        MonsterLoad("Water", "웨이브");
        MonsterLoad("Chest", "미믹");
        MonsterLoad("Mummy", "미라");
        MonsterLoad("SkullSmall", "사탄두");

        // Boss order follows the same sequence as TextManager.MONSTER_NAME and
        // MONSTER_SBSCRIPTION.
        DocumentMonsterLoad("Troll", "트롤");
        DocumentMonsterLoad("Goblin", "고블린");
        DocumentMonsterLoad("Minotaur", "미노타우로스");
        DocumentMonsterLoad("LizardMan", "리자드맨");
        DocumentMonsterLoad("Wolf", "울프");
        DocumentMonsterLoad("Treant", "트렌트");
        DocumentMonsterLoad("Orc", "오크");
        DocumentMonsterLoad("Scorpion", "스콜피온");
        DocumentMonsterLoad("Spider", "스파이더");
        DocumentMonsterLoad("RedDragon", "레드드래곤");
        DocumentMonsterLoad("Gargoyle", "가고일");
        DocumentMonsterLoad("FireDemon", "파이어데몬");
        DocumentMonsterLoad("GreenDragon", "그린드래곤");
        DocumentMonsterLoad("Medusa", "메두사");
        DocumentMonsterLoad("OrcWolf", "오크울프");
    }
}
