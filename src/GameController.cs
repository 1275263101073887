/*
 * Manages how the player's resources change during play. Each Gain or Subtract method changes a
 * counter in DataManager's game data, asks UIManager to redraw, and flashes a signed, colored
 * amount on that resource's text, which a half-second coroutine later clears. The class also runs
 * a timer that opens game tips, opens the quit popup on Escape, and holds back the stage-start
 * animation until the tutorial flag clears. It saves achievement and game data when the game quits
 * or pauses, and it toggles all audio. DM is assigned in Start, so the resource methods must not
 * run before this object's Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController Instance => instance;

    /// <summary>
    /// Assigned in Awake to the latest instance; other scripts reach this object through Instance.
    /// </summary>
    private static GameController instance;

    public Text coinText;
    public Text keyText;
    public Text redText;
    public Text dismantleText;

    public Animator loadStageAnimation;
    public Knight knight;
    public Healer healer;

    public Sprite on;
    public Sprite off;

    public Image image;

    private bool isSoundOn = true;
    public bool isMoveGame;
    public bool isPopup;
    public bool isGameStop;

    /// <summary>
    /// Each flag is true while its clear coroutine is waiting. A second change within half a second
    /// only overwrites the text, and the text still clears 0.5 s after the first change.
    /// </summary>
    private bool isRedText;
    private bool isCoinText;
    private bool isKeyText;
    private bool isDismantleText;
    public bool isTutorial;

    private DataManager DM;
    /// <summary>
    /// GainGold checks this ceiling before adding, so one gain can still carry the total past it;
    /// only the gains after that are refused.
    /// </summary>
    private double maxGold = 1000000000000;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        TutorialManager.Instance.CheckTutorial();
        DM = DataManager.Instance;
        StartCoroutine(Tip());
        
    }

    /// <summary>
    /// The first tip opens after 30 seconds, then another every 120 seconds for as long as the
    /// coroutine runs.
    /// </summary>
    private IEnumerator Tip()
    {
        yield return new WaitForSeconds(30);
        GameTip.Instance.OpenTop();
        while (true)
        {
            yield return new WaitForSeconds(120);
            GameTip.Instance.OpenTop();
            yield return null;
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Unity also reports the Android back button as Escape, so either opens the quit
        // confirmation instead of quitting at once.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            QuitGame();
        }
    }

    private void QuitGame()
    {
        PopupManager.Instance.ShowQuitPopup();
    }

    public void BackgroundInit()
    {
        MonsterSpawnManager.Instance.SpawnInit();
        UIManager.Instance.UpdateUI();
    }

    public void GainDismantle(double dismantle)
    {
        DM.gameDataInfo.dismantle += dismantle;
        UIManager.Instance.UpdateUI();
        dismantleText.text = "+ " + dismantle.ToString();
        dismantleText.color = Color.green;
        // The text is updated even when a clear is already pending; returning here keeps a second
        // clear coroutine from stacking up.
        if (isDismantleText) 
            return;
        StartCoroutine(DismantleNull());
    }

    public void SubtractDismantle(double dismantle)
    {
        // An amount larger than the balance is refused with no message or text; an equal amount
        // brings the balance to zero.
        if (dismantle > DM.gameDataInfo.dismantle) 
            return;
        DM.gameDataInfo.dismantle -= dismantle;
        UIManager.Instance.UpdateUI();
        dismantleText.text = "- " + dismantle.ToString();
        dismantleText.color = Color.red;
        if (isDismantleText)
            return;
        StartCoroutine(DismantleNull());
    }

    private IEnumerator DismantleNull()
    {
        isDismantleText = true;
        yield return new WaitForSeconds(0.5f);
        isDismantleText = false;
        dismantleText.text = string.Empty;
    }

    public void GainKey(int key)
    {
        DM.gameDataInfo.itemKey += key;
        UIManager.Instance.UpdateUI();
        keyText.text = "+ " + key.ToString();
        keyText.color = Color.green;
        if (isKeyText)
            return; 
        StartCoroutine(KeyNull());
    }

    public void SubtractKey(int key)
    {
        if (key > DM.gameDataInfo.itemKey) 
            return;
        DM.gameDataInfo.itemKey -= key;
        UIManager.Instance.UpdateUI();
        keyText.text = "- " + key.ToString();
        keyText.color = Color.red;
        if (isKeyText)
            return;
        StartCoroutine(KeyNull());
    }

    private IEnumerator KeyNull()
    {
        isKeyText = true;
        yield return new WaitForSeconds(0.5f);
        isKeyText = false;
        keyText.text = string.Empty;
    }

    public void GainRedSpirit(int red)
    {
        DM.gameDataInfo.redSpirit += red;
        UIManager.Instance.UpdateUI();
        redText.text = "+ " + red.ToString();
        redText.color = Color.green;
        if (isRedText)
            return;
        StartCoroutine(RedNull());
    }

    public void SubtractRedSpirit(int red)
    {
        if (red > DM.gameDataInfo.redSpirit)
            return ;
        DM.gameDataInfo.redSpirit -= red;
        UIManager.Instance.UpdateUI();
        redText.text = "- " + red.ToString();
        redText.color = Color.red;
        if (isRedText)
            return;
        StartCoroutine(RedNull());
    }

    private IEnumerator RedNull()
    {
        isRedText = true;
        yield return new WaitForSeconds(0.5f);
        isRedText = false;
        redText.text = string.Empty;
    }
    public void GainGold(double gold)
    {
        // The comparison is strictly greater-than, so at exactly maxGold gains are still allowed.
        if(DM.gameDataInfo.gold >maxGold)
        {
            MsgPopup.instance.SendPopupMassage("더이상의 골드는 획득 불가능 합니다");
            return;
        }
        // goldBonus is a percentage: gold 200 with goldBonus 25 gives 200 + 200 * 25 / 100 = 250,
        // and that bonus-included amount is both added and shown.
        var plusGold = gold + gold * CharacterManager.Instance.knightStatus.goldBonus / 100d;
        DM.gameDataInfo.gold += plusGold;
        UIManager.Instance.UpdateUI();
        // N0 rounds to whole numbers with group separators, so 1234.6 shows as "+ 1,235"
        // (separators follow the current culture).
        coinText.text = $"+ {plusGold:N0}";
        coinText.color = Color.green;
        if (isCoinText)
            return;
        StartCoroutine(CoinNull());
    }

    /// <summary>
    /// Takes a float, unlike GainGold, and applies no bonus; amounts above the balance are ignored.
    /// </summary>
    public void SubtractGold(float gold)
    {
        if (gold > DM.gameDataInfo.gold)
            return;
        DM.gameDataInfo.gold -= gold;
        UIManager.Instance.UpdateUI();
        coinText.text = $"- {gold:N0}";
        coinText.color = Color.red;
        if (isCoinText)
            return;
        StartCoroutine(CoinNull());
    }

    private IEnumerator CoinNull()
    {
        isCoinText = true;
        yield return new WaitForSeconds(0.5f);
        isCoinText = false;
        coinText.text = string.Empty;
    }

    public void StartStage()
    {
        StartCoroutine(WaitFinishTutorial());
    }

    /// <summary>
    /// Polls isTutorial every frame and fires the Stage trigger once, on the first frame it is
    /// false; calling StartStage twice starts two pollers and fires the trigger twice.
    /// </summary>
    private IEnumerator WaitFinishTutorial()
    {
        while (true)
        {
            if (!isTutorial)
            {
                loadStageAnimation.SetTrigger("Stage");
                yield break;
            }
            yield return null;
        }
        
    }

    public void Quit()
    {
        // Achievement and game data are written before Application.Quit so progress is stored
        // before the process exits.
        AchivementManager.Instance.SaveAchiveData();
        DM.SaveGameData();
        Application.Quit();
    }

    private void OnApplicationPause()
    {
        // Saving on pause is skipped until TutorialManager's isLoad flag is true.
        if(TutorialManager.Instance.isLoad)
        {
            AchivementManager.Instance.SaveAchiveData();
            DM.SaveGameData();
        }
    }

    private void OnApplicationQuit()
    {
        AchivementManager.Instance.SaveAchiveData();
        DM.SaveGameData();
    }
    public void SoundOnOff()
    {
        // isSoundOn starts true, so the first call mutes: volume goes to 0, the BGM stops, and
        // every AudioSource found in the scene is stopped.
        if (isSoundOn)
        {
            image.sprite = off;
            SoundManager.Instance.VolumeControl(0);
            SoundManager.Instance.StopBGM();
            AudioSource[] allObjects = FindObjectsOfType<AudioSource>();
            for (int i = 0; i < allObjects.Length; i++)
            {
                allObjects[i].Stop();
            }
        }
        else
        {
            image.sprite = on;
            SoundManager.Instance.VolumeControl(1);
            // Unmuting restores volume 1 and calls PlayBGM with an empty name; sources stopped by
            // the mute branch are not restarted here.
            SoundManager.Instance.PlayBGM(string.Empty);
        }
        // The flag flips only after the branch has run, so each call applies the opposite of the
        // current state.
        isSoundOn = !isSoundOn;
    }
}
