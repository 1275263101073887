/*
 * Shows a Dialog one sentence at a time, typing it letter by letter. StartDialog refills the queue
 * and shows the first sentence. Each later call to DisplayNextSentence takes the next sentence
 * from the queue. Once the queue is empty, a story scene is flagged to move on; with no story
 * scene, the tutorial is stopped and the dialog animator closes. The queue is created in Start, so
 * StartDialog depends on Start having run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
    public class Dialog
    {

        public string name;

        [TextArea(3, 10)]
        public string[] sentences;
    }

    public class DialogManager : MonoBehaviour
    {
        public Animator animator;
        public StoryScene storyScene;

        public Text nameText;
        public Text dialogText;
        public float speed;
        

        public GameObject goNextButton;

        public Queue<string> sentences;
        public static DialogManager instance = null;

        public static DialogManager Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            sentences = new Queue<string>();
            // Setting the speed here replaces any value set in the inspector. At 0.02 seconds per
            // letter, a 50-letter sentence takes about one second.
            speed = 0.02f;

            if (storyScene != null)
                storyScene.ActiveObject(goNextButton, false);
        }

        public void ActiveObject(GameObject obj, bool active)
        {
            obj.SetActive(active);
        }

        public void StartDialog(Dialog dialog)
        {
            if (animator != null)
                animator.SetBool("IsOpen", true);

            nameText.text = dialog.name;

            sentences.Clear();
            foreach (string sentence in dialog.sentences)
            {
                sentences.Enqueue(sentence);
            }

            DisplayNextSentence();
        }

        public void DisplayNextSentence()
        {
            // An empty queue is the end of the dialog. No coroutine is started, so the last
            // sentence stays on screen.
            if (sentences.Count == 0)
            {
                if (storyScene != null)
                    storyScene.isNextStory = true;
                else
                {
                    TutorialManager.isStopTutorial = true;
                    EndDialog();
                }
                return;
            }

            string sentence = sentences.Dequeue();
            // Stops the previous sentence from typing so two coroutines never append to the same
            // text. It also cancels a pending next-button timer, which is started again just below
            // when a story scene is present.
            StopAllCoroutines();
            StartCoroutine(TypeSentence(sentence));

            if (storyScene != null)
                FadeNextButton();
        }

        IEnumerator TypeSentence(string sentence)
        {
            dialogText.text = string.Empty;
            foreach (char letter in sentence)
            {
                dialogText.text += letter;

                yield return new WaitForSeconds(speed);
            }
        }

        public void FadeNextButton()
        {
            StartCoroutine(IsNextCoroutine());
        }

        IEnumerator IsNextCoroutine()
        {
            // Hides the next button, then shows it again after one second of frame time. This
            // keeps players from skipping a sentence the moment it starts.
            float time = 1f;

            storyScene.ActiveObject(goNextButton, false);

            while (true)
            {
                time -= Time.deltaTime;

                if (time <= 0f)
                {
                    storyScene.ActiveObject(goNextButton, true);
                    yield break;
                }
                yield return null;
            }
        }

        void EndDialog()
        {
            if (animator != null)
                animator.SetBool("IsOpen", false);
        }
    }
