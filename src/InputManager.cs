/*
 * Turns screen touches into knight attacks. StartInputManager finds the object named Knight and
 * starts a coroutine that runs every frame. The coroutine attacks once for each touch that begins
 * off the UI, as long as no popup is open, the game is neither stopped nor moving, and UIManager's
 * isBersert is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    private static InputManager instance;

    public static InputManager Instance => instance;

    public Knight knight;

    private void Awake()
    {
        instance = this;
    }
    public void StartInputManager()
    {
        knight = GameObject.Find("Knight").GetComponent<Knight>();
        // Started by name, so StopCoroutine("StartInput") can end it; calling StartInputManager
        // again starts a second loop.
        StartCoroutine("StartInput");
    }

    private IEnumerator StartInput()
    {
        while (true)
        {
            int fingerCount = Input.touchCount;
            if (!GameController.Instance.isPopup && fingerCount != 0)
            {
                for(int i = 0; i<fingerCount;i++)
                {
                    if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
                    {
                        if (Input.GetTouch(i).phase == TouchPhase.Began
                            && !GameController.Instance.isGameStop
                            && !GameController.Instance.isMoveGame
                            && !UIManager.Instance.isBersert)
                        {
                            knight.Attack();
                        }
                    }
                }
            }
            yield return null;
        }
    }
}
