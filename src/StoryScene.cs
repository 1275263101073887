using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The story scene: plays its dialogs one after another, then loads the game scene.
/// </summary>
public class StoryScene : MonoBehaviour
{
    public Dialog[] dialogs;
    public GameObject hackerNotice;
    public bool isNextStory;

    private bool isHacker;

    private IEnumerator Start()
    {
        // DialogManager.Start makes the sentence queue; Unity gives no order among Start calls.
        yield return null;
        for (int i = 0; i < dialogs.Length && !isHacker; i++)
        {
            isNextStory = false;
            DialogManager.Instance.StartDialog(dialogs[i]);
            while (!isNextStory)
                yield return null;
        }
        if (!isHacker)
            SceneManager.LoadScene("Game");
    }

    public void ActiveObject(GameObject obj, bool active)
    {
        obj.SetActive(active);
    }

    /// <summary>
    /// A rooted or altered device: the notice shows and the story goes no further.
    /// </summary>
    public void Hacker()
    {
        isHacker = true;
        StopAllCoroutines();
        hackerNotice.SetActive(true);
    }
}
