// Stand-in for Unity's UI, events, scene manager and navigation (namespaces UnityEngine.UI,
// .Events, .SceneManagement and .AI): only the members that the game's scripts and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
        // The alpha that the last CrossFadeAlpha asked for; nothing is drawn.
        public float alpha = 1;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            this.alpha = alpha;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        public Sprite overrideSprite;

        public void SetNativeSize()
        {
        }
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The host registers a builder for each scene, which makes its objects as the scene file would.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        // At the end of the frame every object but those kept by DontDestroyOnLoad is destroyed and
        // the scene is built.
        public static void LoadScene(string sceneName)
        {
            if (builders.ContainsKey(sceneName))
                PlayerLoop.pendingScene = sceneName;
            else
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
    }
}
