/*
 * Applies app-wide display and input settings at startup, keeps the object across scene loads, and
 * activates Google Play Games as the Social platform. It also runs a root and tamper check that,
 * when triggered, calls the story scene's Hacker method. The leaderboard path computes a battle
 * power from saved levels and equipment, compares it with the stored score, reports it only when
 * higher, and then opens the leaderboard.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class GoogleManager : MonoBehaviour
{
    public static GoogleManager Instance => instance;

    private static GoogleManager instance;

    public StoryScene story;

    CheatDetector cheat = new CheatDetector();

    private void Awake()
    {
        instance = this;
        Input.multiTouchEnabled = true;
        Application.targetFrameRate = 60;
        // -1 is SleepTimeout.NeverSleep, so the screen stays on while the game runs.
        Screen.sleepTimeout = -1;
        Screen.SetResolution(720, 1280, true);
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        PlayGamesPlatform.Activate();
        cheat.Init();
        if (cheat.IsDeviceRooted || cheat.IsSheTryingToHack)
        {
            if(story != null)
            {
                story.Hacker();
            }
        }
    }

    #region 로그인 로직
    public void LoginGPGS()
    {
        // Authentication starts only when the local user is not signed in; the result callback
        // ignores both success and failure.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool isSuccess) =>
            {
            });
        }
    }

    public void ShowLeaderBoard()
    {
        LoginGPGS();
        UpdateBattlePower();
    }

    public void ShowAchievement()
    {

        LoginGPGS();
    }

    public void SendAchivement(string name)
    {
        Social.ReportProgress(name, 100, null);
    }

    public void UpdateBattlePower()
    {
        // The stored score is parsed as an int and compared with the local total. The total is
        // reported only when it is higher, and the leaderboard opens in every branch.
        int curBattlePower = int.Parse(LoadBattlePower());

        if (curBattlePower < TotalBattlePower())
        {
            Social.ReportScore(TotalBattlePower(), "YOUR_LEADERBOARD_ID", (bool success) =>
            {
                if (success)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    Social.ShowLeaderboardUI();
                }
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public long TotalBattlePower()
    {
        // Stage 12, damage level 3, max HP level 4 and heal cooldown level 2 give 12 + 3 + 4 + 2 *
        // 10 = 39. Each of the four equipment slots that is filled adds its ItemIndex * 10.
        long value = DataManager.Instance.gameDataInfo.stageNum + DataManager.Instance.characterDataInfo.knightDamageLv
                   + DataManager.Instance.characterDataInfo.knightMaxHpLv + (DataManager.Instance.characterDataInfo.healCoolTimeLv * 10);
        for (int i = 0; i < 4; i++)
        {
            if (EquipmentManager.instance.currentEquipment[i] != null)
                value += EquipmentManager.instance.currentEquipment[i].ItemIndex * 10;
        }
        return value;
    }

    private string LoadBattlePower()
    {
        string battlePower = "0";
        // The callback keeps the formattedValue of the entry whose userID matches the local user;
        // "0" is returned if no entry set it.
        Social.LoadScores("YOUR_LEADERBOARD_ID", scores =>
        {
            if (scores.Length > 0)
            {
                foreach (var score in scores)
                {
                    if (score.userID == Social.localUser.id)
                    {
                        battlePower = score.formattedValue;
                    }
                }
            }
            else
            {
                Debug.Log("No scores loaded");
            }
        });
        return battlePower;
    }
    #endregion
}
