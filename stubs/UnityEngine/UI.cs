// Stand-in for Unity's UI (UnityEngine.UI: Text, Image, Button), its event system
// (UnityEngine.EventSystems) and its scene loading (UnityEngine.SceneManagement).
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>The start's taps land on the field, never on a UI element.</summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static string pending;

        /// <summary>The start's part: builds the named scene's objects.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Loads at the end of the frame: the scene's objects go, but those kept by DontDestroyOnLoad.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            var name = pending;
            pending = null;
            Engine.Unload();
            Engine.Build(() => sceneBuilder(name));
        }
    }
}
