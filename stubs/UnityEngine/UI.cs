// Stand-in for Unity's UI components (Text, Image, Button) and scene manager: a plain stand-in
// written for this project's scripts; it draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>A scene switches at the end of the frame; an async load first rises to 0.9 over three frames.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(Engine.SceneIndex(sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0) Engine.nextScene = sceneBuildIndex;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) =>
            Engine.loadingAsync = new AsyncOperation { scene = Engine.SceneIndex(sceneName) };

        public static Scene GetActiveScene() => Engine.activeScene < 0 ? new Scene { buildIndex = -1 } :
            new Scene { name = Engine.scenes[Engine.activeScene].Key, buildIndex = Engine.activeScene };
    }
}
