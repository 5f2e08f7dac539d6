// Stand-in of the Unity engine: UI components (UnityEngine.UI), their events (UnityEngine.Events) and
// the navigation agent (UnityEngine.AI), holding their values without drawing or moving anything.
using System;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        /// <summary>Listeners added at run time are not copied with the object, as in Unity.</summary>
        [NonSerialized] public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
        public override string ToString() => "Text \"" + text + "\"";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public override string ToString() => "Image(" + (sprite ? sprite.name : "no sprite") + ")";
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public override string ToString() => "InputField \"" + text + "\"";
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
