// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event triggers
// (UnityEngine.EventSystems): the state the scripts read and write, and listeners that run when the
// host clicks. Listeners set up in the scene (persistent) follow a clone; runtime ones do not.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<(Object target, string method)> persistent = new List<(Object, string)>();

        /// <summary>Host side: a listener set up in the scene, calling a method of a scene object.</summary>
        public void AddPersistentListener(Object target, string method) => persistent.Add((target, method));

        protected void InvokePersistent(object[] args)
        {
            foreach (var (target, method) in persistent.ToList())
            {
                if (target == null) continue;
                MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= args.Length);
                if (m == null) continue;
                object[] a = m.GetParameters().Length == 0 ? new object[0] : args;
                Engine.Guard(() =>
                {
                    try { m.Invoke(target, a); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                });
            }
        }

        internal UnityEventBase CloneWith(Engine.Cloner cloner)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (target, method) in persistent) copy.persistent.Add((cloner.Map(target), method));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        /// <summary>Removes the listeners added at run time, as in Unity; the scene's stay.</summary>
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction c in calls.ToList()) Engine.Guard(() => c());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> c in calls.ToList()) Engine.Guard(() => c(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type = Type.Simple;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        /// <summary>onValueChanged fires only when the value changes.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>
    /// Plain fields that move nothing, unlike Unity's ScrollRect, where setting a normalized
    /// position scrolls the content.
    /// </summary>
    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Empty beyond Selectable, unlike Unity's Dropdown, which has options, a value and an
    /// onValueChanged event.
    /// </summary>
    public class Dropdown : Selectable { }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    /// <summary>
    /// Only four of the event types that Unity's EventTriggerType defines.
    /// </summary>
    public enum EventTriggerType
    {
        PointerDown, Drag, BeginDrag, EndDrag
    }

    public class BaseEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>Host side: runs every entry of that event type.</summary>
        public bool Raise(EventTriggerType type)
        {
            var entries = triggers.Where(e => e.eventID == type).ToList();
            entries.ForEach(e => e.callback.Invoke(new BaseEventData()));
            return entries.Count > 0;
        }
    }
}
