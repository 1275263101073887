/*
 * Starts the game after loading saved data and runs a five-step tutorial dialogue, one line at a
 * time. CheckTutorial initializes the other managers in a fixed order, then tries to open the
 * tutorial. Tutorial opens or closes the overlay and sets GameController's isTutorial flag.
 * NextTutorial moves through the lines and saves the number of the finished step.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {
    public Button[] menuButton;
    public DialogTrigger[] dialogTrigger;
    /// <summary>
    /// Current dialogue set; tutorialIndex is the line within it, while the save's tutorialIndex
    /// stores the step number.
    /// </summary>
    public int tutorialStep;
    public int tutorialIndex;
    public bool isLoad = false;
    public Animator tutorialAni;
    public Text tutorialText;

    private static TutorialManager instance;

    public string[][] tutorial = new string[5][];
    public static TutorialManager Instance {
        get {
            return instance;
        }
    }

    void Awake() {
        instance = this;
        tutorial[0] = TextManager.TUTORIAL_1;
        tutorial[1] = TextManager.TUTORIAL_2;
        tutorial[2] = TextManager.TUTORIAL_3;
        tutorial[3] = TextManager.TUTORIAL_4;
        tutorial[4] = TextManager.TUTORIAL_5;
    }

    public void CheckTutorial() {
        DataManager.Instance.LoadData();
        isLoad = true;
        BackgroundManager.Instance.CreateBackground();
        GameController.Instance.BackgroundInit();
        CharacterManager.Instance.KnightInit();
        CharacterManager.Instance.HealerInit();
        FloatingText.Instance.StartFloatingManager();
        InventoryUI.Instance.LoadEquipData();
        ObjectPoolManager.instance.SetAttackEffect();
        InputManager.Instance.StartInputManager();
        AchivementManager.Instance.AchiveInit();
        // Runs before tutorialStep is copied from the save below, and it opens only when the saved
        // step is 0 or less.
        StartFirstConnect(0);

        // Shows the review button once the stage passes the review threshold and no review is
        // recorded.
        if(DataManager.Instance.gameDataInfo.stageNum> GameData._ReviewStage && DataManager.Instance.gameDataInfo.isGameReview==false)
            UIManager.Instance.reviewButton.SetActive(true);
        else
            UIManager.Instance.reviewButton.SetActive(false);

        tutorialStep = DataManager.Instance.gameDataInfo.tutorialIndex;
        AdvertiseManager.Instance.OnBannerShow();
    }

    public void StartFirstConnect(int num) {
        Tutorial(true, num);
    }

    public void ContinueButton() {
        DialogManager.instance.DisplayNextSentence();
    }

    public void Tutorial(bool istuto,int num) {
        // Skips once the saved step has passed num; NextTutorial passes 10, so closing still works
        // for saved steps up to 10.
        if(DataManager.Instance.gameDataInfo.tutorialIndex > num)
            return;

        if(istuto) {
            tutorialAni.SetBool("Tutorial", true);
            GameController.Instance.isTutorial = true;
            tutorialText.text = tutorial[tutorialStep][tutorialIndex];
        } else {
            GameController.Instance.isTutorial = false;
            tutorialAni.SetBool("Tutorial", false);
        }
    }

    public void NextTutorial() {
        if(GameController.Instance.isTutorial == false)
            return;

        tutorialIndex++;
        // Moving past the last line of a set: set 0 has four lines, so the fourth call makes the
        // index 4, equal to its length, and the step becomes 1 and is saved before the overlay
        // closes.
        if(tutorialIndex == tutorial[tutorialStep].Length) {
            tutorialStep++;
            DataManager.Instance.gameDataInfo.tutorialIndex = tutorialStep;
            tutorialIndex = 0;
            Tutorial(false,10);
        } else {
            tutorialText.text = tutorial[tutorialStep][tutorialIndex];
        }
    }

    public static bool isStopTutorial = false;
}
