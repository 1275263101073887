/*
 * Runs up to three hunting lines in parallel, indexed 0 to 2 in the per-line arrays allocated in
 * Awake. InsertBoss puts a boss on a line and starts a per-frame coroutine that drains the line's
 * progress bar over the boss's hunt time. When the bar empties, a reward coroutine holds the line
 * until HuntManager sets isGainReward, and then the countdown resumes. DeleteBoss clears the line
 * and sets the flag that ends its coroutine. isStop only gates animator updates, not the
 * countdown.
 */
using System.Collections;
using UnityEngine;

public class HuntingManager : MonoBehaviour
{
    public static HuntingManager Instance => instance;

    private static HuntingManager instance;

    public Sprite rewardSprite;

    public HuntManager[] huntFloor;
 
    public bool isStop;
    public bool[] isHunting;
    public int[] bossIndex;
    public bool[] isFirstTime;
    public bool[] isDeleteBoss;
    public bool[] isGainReward;
    public bool[] isCanGetItem;
    public float[] huntTime;
    /// <summary>
    /// Keeps one handle per line so InsertBoss can stop a line's running countdown before starting
    /// a new one.
    /// </summary>
    private Coroutine[] huntRoutine;

    private void Awake()
    {
        instance = this;
        isFirstTime = new bool[3];
        isDeleteBoss = new bool[3];
        isGainReward = new bool[3];
        isCanGetItem = new bool[3];
        bossIndex = new int[3];
        huntTime = new float[3];
        huntRoutine = new Coroutine[3];
    }

    public void StopAnimator()
    {
        isStop = true;
    }

    public void StartAnimator()
    {
        isStop = false;
    }

    private void ReStartHunting(int index, int line)
    {
        if (line == 0 && !isDeleteBoss[line])
        {
            huntRoutine[line] = StartCoroutine(StartHunting(index, line));
        }
        if (line == 1 && !isDeleteBoss[line])
        {
            huntRoutine[line] = StartCoroutine(StartHunting(index, line));
        }
        if (line == 2 && !isDeleteBoss[line])
        {
            huntRoutine[line] = StartCoroutine(StartHunting(index,line));
        }
        isStop = false;
    }

    public void InsertBoss(int index, int line)
    {
        // Range(0, 3) yields 0, 1 or 2, so randomMonsterImage needs at least three sprites.
        int rand = Random.Range(0, 3);
        huntFloor[line].monsterImage.enabled = true;
        huntFloor[line].monsterImage.sprite = huntFloor[line].randomMonsterImage[rand];
        huntFloor[line].bossImages.enabled = true;
        huntFloor[line].bossImages.sprite = PopupManager.Instance.docuSprite[index];
        // isFirstTime means the line has held a boss before, so that boss is released before
        // bossIndex is overwritten.
        if(isFirstTime[line])
            DocumentManager.Instance.BossDataInfoList[bossIndex[line]].isHunting = false;
        bossIndex[line] = index;
        DocumentManager.Instance.BossDataInfoList[index].isHunting = true;
        isFirstTime[line] = true;
        huntFloor[line].progressTime.fillAmount = 1;
        isDeleteBoss[line] = false;
        if (huntRoutine[line] != null)
            StopCoroutine(huntRoutine[line]);
        ReStartHunting(index, line);
    }

    public void DeleteBoss(int index, int line)
    {
        huntFloor[line].monsterImage.sprite = null;
        huntFloor[line].monsterImage.enabled = false;
        huntFloor[line].bossImages.sprite = null;
        huntFloor[line].bossImages.enabled = false;
        DocumentManager.Instance.BossDataInfoList[index].isHunting = false;
        // Every line whose bossIndex equals index has its Hunt animation turned off. Any match
        // sets the delete flag of the line passed in, which the running countdown reads on its
        // next frame and stops.
        for (int i = 0;  i < 3; i++)
        {
            if(bossIndex[i] == index)
            {
                PopupManager.Instance.bossLineAnimator[i].SetBool("Hunt", false);
                isDeleteBoss[line] = true;
            }
        }
    }

    private IEnumerator StartHunting(int index, int line)
    {
        // time is the number of seconds for a full bar. With time 60, the fill drops by deltaTime
        // / 60 each frame and reaches 0 after about 60 seconds at any frame rate.
        float time = DocumentManager.Instance.BossDataInfoList[index].time;
        while (true)
        {
            if (isDeleteBoss[line])
            {
                huntFloor[line].progressTime.fillAmount = 1;
                yield break;
            }
            if (!isStop)
            {
                PopupManager.Instance.bossLineAnimator[line].SetBool("Hunt", true);
            }
            if (huntFloor[line].progressTime.fillAmount <= 0)
            {
                // The countdown waits out the whole reward cycle; GainReward refills the bar, and
                // the delete flag is not checked during that wait.
                yield return StartCoroutine(GainReward(line ));
            }
            huntFloor[line].progressTime.fillAmount -= Time.deltaTime / time;
            // huntTime mirrors the fill, from 1 at the start down to 0.
            huntTime[line] = huntFloor[line].progressTime.fillAmount;
            yield return null;
        }
    }

    private IEnumerator GainReward(int line)
    {
        huntFloor[line].progressTime.fillAmount = 1;
        huntFloor[line].monsterImage.sprite = rewardSprite;
        // isCanGetItem lets HuntManager.GetHuntedItem accept a tap for this line.
        isCanGetItem[line] = true;
        while(true)
        {
            if (!isStop)
            {
                huntFloor[line].ani.SetBool("IsAccept", true);
                PopupManager.Instance.bossLineAnimator[line].SetBool("Hunt", false);
            }
            if (isGainReward[line])
            {
                PopupManager.Instance.bossLineAnimator[line].SetBool("Hunt",true);
                isCanGetItem[line] = false;
                // The next monster sprite is picked from the whole array, unlike InsertBoss, which
                // uses only the first three.
                huntFloor[line].monsterImage.sprite = 
                    huntFloor[line].randomMonsterImage[Random.Range(0, huntFloor[line].randomMonsterImage.Length)];
                isGainReward[line] = false;
                huntFloor[line].ani.SetBool("IsAccept", false);
                yield break;
            }
            yield return null;
        }
    }
}
