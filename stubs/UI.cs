// Stand-in for Unity's UI package: texts, images and buttons hold their state; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;

        public RectTransform rectTransform => new RectTransform(transform);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>
        /// Unity's Button.image returns its target graphic; this stub returns the first Image on
        /// the object.
        /// </summary>
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (Action call in listeners)
                call();
        }
    }
}
