// Stand-in for Unity's UI package (not Unity's code): buttons with runtime listeners and the scene's
// persistent OnClick entries, images, texts and the layout components the game names. No layout is computed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }

        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        /// <summary>An entry as the scene file holds it: a method of a component (or GameObject) called by
        /// name, with an optional argument.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                try
                {
                    if (!Object.CallByName(call.target, call.methodName, call.argument))
                        Debug.LogError("Missing method " + call.methodName + " on " + call.target);
                }
                catch (Exception e)
                {
                    Player.Report(e);
                }
            }
            foreach (UnityAction listener in listeners.ToArray())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Player.Report(e);
                }
            }
        }

        /// <summary>Persistent entries cloned with their targets remapped; runtime listeners are not.</summary>
        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (PersistentCall call in persistentCalls)
            {
                copy.persistentCalls.Add(new PersistentCall
                {
                    target = (Object)Object.Remap(call.target, map),
                    methodName = call.methodName,
                    argument = Object.Remap(call.argument, map)
                });
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }

        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public bool fillClockwise = true;
        float amount = 1;

        public float fillAmount { get { return amount; } set { amount = Mathf.Clamp01(value); } }
    }

    /// <summary>
    /// Unity's Button has an interactable flag and runs onClick on a pointer click or submit while
    /// active and interactable; this one has no interactable state and no pointer handlers, so
    /// onClick runs only when something calls its Invoke.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            onClick = (ButtonClickedEvent)((Button)source).onClick.CloneFor(map);
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount = 2;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }
}
