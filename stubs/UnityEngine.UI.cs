// Stand-in for Unity's UI, events and scene modules (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement), with only the members that src/ and the player use.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }

    public static class LayoutRebuilder
    {
        /// <summary>Unity queues each rect once for the next layout pass, which ends the frame.</summary>
        internal static readonly HashSet<RectTransform> marked = new HashSet<RectTransform>();

        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect != null && marked.Add(rect))
                Console.WriteLine("[layout] rebuild " + rect.name);
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (var call in listeners)
                call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the start of the next frame.</summary>
        public static void LoadSceneAsync(string sceneName) { Engine.LoadSceneLater(sceneName); }
    }
}
