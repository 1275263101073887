using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the game through the start's scenes, with its save file in a temporary folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory("game").FullName;

    protected string SavePath => Path.Combine(folder, "UserDataInfo");

    protected DataManager.GameDataInfo Info => DataManager.Instance.gameDataInfo;

    /// <summary>Carries out the start's commands and returns what they print.</summary>
    protected string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands)
            Session.Run(command, output);
        return output.ToString();
    }

    protected string Show() => Run("show");

    /// <summary>Plays the story into the game scene, then closes the first tutorial page.</summary>
    protected void StartGame(bool closeTutorial = true)
    {
        Session.Start(folder);
        Run("call DialogManager DisplayNextSentence", "call DialogManager DisplayNextSentence", "wait 0.1");
        while (closeTutorial && GameController.Instance.isTutorial)
            Run("call TutorialManager NextTutorial");
    }

    protected DataManager.UserDataInfo Saved() =>
        DataManager.JsonHelper.FromJson<DataManager.UserDataInfo>(File.ReadAllText(SavePath))[0];

    /// <summary>Starts beside a save made by a first run and changed by edit.</summary>
    protected void StartSaved(Action<DataManager.UserDataInfo> edit)
    {
        StartGame();
        var data = Saved();
        edit(data);
        File.WriteAllText(SavePath, DataManager.JsonHelper.ToJson(new[] { data }));
        StartGame();
    }

    /// <summary>Lets game time pass until the condition holds, failing after the limit.</summary>
    protected void WaitFor(Func<bool> condition, float limit = 60)
    {
        for (float t = 0; !condition(); t += 0.1f)
        {
            Assert.True(t < limit, "timed out");
            Session.Wait(0.1f);
        }
    }

    protected Knight Knight => GameController.Instance.knight;

    protected static Animator AnimatorOf(string name) => GameObject.Find(name).GetComponent<Animator>();

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(folder, true);
    }
}
