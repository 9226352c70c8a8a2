// Stand-in for the Unity engine: sprites, UI images and buttons, events and TextMesh Pro text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        /// <summary>
        /// Listeners added with AddListener are kept by Instantiate here; Unity does not copy such
        /// runtime listeners.
        /// </summary>
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToList()) listener();
        }

        // For Instantiate: listeners on copied objects point at the copies.
        internal UnityEvent Copy(Dictionary<object, object> copies) => new UnityEvent
        {
            listeners = listeners.Select(l => l.Target != null && copies.TryGetValue(l.Target, out object target)
                ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, l.Method) : l).ToList()
        };
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
    }
}
