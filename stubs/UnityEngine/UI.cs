// Stand-in for the Unity engine, not Unity's own code: the UI widgets and scene loading that src/
// and example/ use.
namespace UnityEngine.UI
{
    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        public Image image => GetComponent<Image>();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ToList().ForEach(call => call());
        }
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Builds a scene's objects: the host's part, as Unity does from its scene files.</summary>
        public static Action<string> sceneLoader;
        internal static string pending;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
