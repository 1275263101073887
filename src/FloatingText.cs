using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pool of texts that show damage and heal amounts, float up a moment and go back to the pool.
/// </summary>
public class FloatingText : MonoBehaviour
{
    private static FloatingText instance;

    public static FloatingText Instance => instance;

    public int poolSize = 20;
    public float floatTime = 0.5f;

    private List<Text> pool = new List<Text>();

    private void Awake()
    {
        instance = this;
    }

    public void StartFloatingManager()
    {
        for (int i = 0; i < poolSize; i++)
        {
            GameObject textObject = new GameObject("FloatingText");
            textObject.transform.SetParent(transform, false);
            pool.Add(textObject.AddComponent<Text>());
            textObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the amount in a free text, coloured by kind; with every text in use it is dropped.
    /// </summary>
    public void CreaterFloatingText(float amount, string kind)
    {
        Text text = pool.Find(t => !t.gameObject.activeSelf);
        if (text == null)
            return;

        text.text = $"{amount:N0}";
        if (kind == "Hit")
            text.color = Color.red;
        else if (kind == "Heal")
            text.color = Color.green;
        else if (kind == "KnightCri")
            text.color = Color.yellow;
        else
            text.color = Color.white;
        text.transform.position = transform.position;
        text.gameObject.SetActive(true);
        StartCoroutine(Float(text));
    }

    private IEnumerator Float(Text text)
    {
        float time = floatTime;
        while (time > 0)
        {
            text.transform.Translate(Vector3.up * Time.deltaTime);
            time -= Time.deltaTime;
            yield return null;
        }
        text.gameObject.SetActive(false);
    }
}
