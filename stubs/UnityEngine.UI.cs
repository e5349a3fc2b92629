// Stand-in for Unity's UI components (UnityEngine.UI) and the events their buttons raise
// (UnityEngine.Events): only the members the scripts call.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// This Text only holds its string and line spacing; unlike Unity's Text, it draws nothing.
    /// </summary>
    public class Text : Behaviour
    {
        public string text = "";
        public float lineSpacing = 1f;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}
