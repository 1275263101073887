/*
 * Walks through the story and tutorial UI: the opening story scene, tutorial pages, dialog typing
 * and the genuine-build check. Tests compare the text that Show() prints with the TextManager
 * arrays. They read animator bools and triggers to see panels open and close.
 */
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
    [Fact]
    public void TutorialPagesShowLineByLineAndHoldTheStage()
    {
        StartGame(closeTutorial: false);
        // Page 0 is shown on start, so the loop begins at 1.
        for (int i = 1; i < TextManager.TUTORIAL_1.Length; i++)
        {
            Run("call TutorialManager NextTutorial");
            Assert.Contains("TutorialText: " + TextManager.TUTORIAL_1[i], Show());
        }
        // No monster spawns while the tutorial is open, even after 5 seconds; closing the last
        // page sets tutorialIndex to 1 and a monster comes within a second.
        Run("wait 5");
        Assert.Null(MonsterSpawnManager.Instance.monster);
        Run("call TutorialManager NextTutorial");
        Assert.False(AnimatorOf("TutorialPanel").GetBool("Tutorial"));
        Assert.Equal(1, Info.tutorialIndex);
        WaitFor(() => MonsterSpawnManager.Instance.monster != null, 1);

        // StartFirstConnect 0 starts no tutorial, while 1 opens the second tutorial at
        // TUTORIAL_2[0].
        Run("call TutorialManager StartFirstConnect 0");
        Assert.False(GameController.Instance.isTutorial);
        Run("call TutorialManager StartFirstConnect 1");
        Assert.Contains("TutorialText: " + TextManager.TUTORIAL_2[0], Show());
        // While that tutorial is open, StartStage does not fire the Stage trigger; it fires once
        // the tutorial closes, and tutorialIndex becomes 2.
        Run("call GameController StartStage", "wait 1");
        Assert.DoesNotContain("Stage", GameController.Instance.loadStageAnimation.triggers);
        while (GameController.Instance.isTutorial)
            Run("call TutorialManager NextTutorial");
        Run("wait 0.1");
        Assert.Contains("Stage", GameController.Instance.loadStageAnimation.triggers);
        Assert.Equal(2, Info.tutorialIndex);
    }

    [Fact]
    public void DialogsTypeEachSentenceAndCloseAfterTheLast()
    {
        StartGame();
        // After 0.1 s only the start of the sentence has been typed, so the full sentence is not
        // shown yet.
        Run("call DialogTrigger TriggerDialog", "wait 0.1");
        Assert.Contains("DialogNameText: Knight", Show());
        Assert.Contains("DialogText: Bone", Show());
        Assert.DoesNotContain("Bones are light.", Show());
        Assert.True(AnimatorOf("DialogPanel").GetBool("IsOpen"));
        Run("call TutorialManager ContinueButton", "wait 1");
        Assert.Contains("DialogText: Let's go on.", Show());
        // After the last sentence, DisplayNextSentence closes the panel and sets isStopTutorial.
        Run("call DialogManager DisplayNextSentence");
        Assert.False(AnimatorOf("DialogPanel").GetBool("IsOpen"));
        Assert.True(TutorialManager.isStopTutorial);
    }

    [Fact]
    public void StoryShowsTheNextButtonASecondAfterEachSentence()
    {
        Session.Start(folder);
        var next = DialogManager.Instance.goNextButton;
        // The next button appears about one second after a sentence starts and hides when the next
        // sentence is shown.
        Run("wait 0.9");
        Assert.False(next.activeSelf);
        Run("wait 0.2");
        Assert.True(next.activeSelf);
        Run("call DialogManager DisplayNextSentence");
        Assert.False(next.activeSelf);
    }

    [Fact]
    public void AnAlteredBuildShowsTheHackerNoticeAndTheStoryStops()
    {
        // Application's genuine flags are static, so they are restored in finally; with a
        // non-genuine build the notice shows and the story never reaches GameController.
        Application.genuineCheckAvailable = true;
        Application.genuine = false;
        try
        {
            Session.Start(folder);
            Assert.Contains("HackerNotice: Hacked device", Show());
            Run("call DialogManager DisplayNextSentence", "call DialogManager DisplayNextSentence", "wait 1");
            Assert.False(GameObject.Find("GameController"));
            Assert.True(GameObject.Find("StoryScene"));
        }
        finally
        {
            Application.genuineCheckAvailable = false;
            Application.genuine = true;
        }
    }
}
