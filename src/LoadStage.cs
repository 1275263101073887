using UnityEngine;
using UnityEngine.UI;

public class LoadStage : MonoBehaviour
{
    private Text stageText;

    private void Awake()
    {
        stageText = GetComponentInChildren<Text>();
    }

    /// <summary>
    /// Text shows the stage number from saved data; BGM stops for the stage intro.
    /// </summary>
    public void ShowStage()
    {
        if (stageText != null)
        {
            stageText.text = "Stage " + DataManager.Instance.gameDataInfo.StageNum.ToString();
        }
        SoundManager.Instance.StopBGM();
    }

    /// <summary>
    /// Resets the step to 1 and reinitialises the knight before the HUD and UI refresh, so they
    /// read the restored HP; saving comes last to store the reset state.
    /// </summary>
    public void EndStageAnimation()
    {
        DataManager.Instance.gameDataInfo.StageStepNum = 1;

        GameController.Instance.knight.PlayerInit();                         // 기사 캐릭터 체력 갱신 및 스폰위치로 이동
        BackgroundManager.Instance.CreateBackground();                       // 배경 스폰
        GameController.Instance.isGameStop = false;                          // 게임 정지 상태 해제
        HudManager.Instance.CalculationHud("Reset", 0,0);                    // 체력, 데미지 버프 초기화
        UIManager.Instance.UpdateUI();                                       // UI 초기상태 갱신

        DataManager.Instance.SaveGameData();                                 // 게임 데이터 저장
    }
}
