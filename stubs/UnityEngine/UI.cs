// A stand-in for the Unity engine, not Unity's code: UI components, UnityEvent and the event system.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }

        internal override UnityEventBase Copy()
        {
            UnityEvent copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>(listeners);
            return copy;
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
            {
                call(arg0);
            }
        }

        internal override UnityEventBase Copy()
        {
            UnityEvent<T0> copy = (UnityEvent<T0>)MemberwiseClone();
            copy.listeners = new List<UnityAction<T0>>(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// There is one fixed instance here, on no game object. Unity's current is the scene's
        /// active EventSystem, or null when there is none.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// True while the pointer is inside the rect of an active UI graphic or control on a canvas.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            Vector3 mouse = Input.mousePosition;
            foreach (GameObject go in Engine.Objects)
            {
                RectTransform rect = go.transform as RectTransform;
                if (rect == null || !go.activeInHierarchy || go.GetComponent<Canvas>() != null)
                {
                    continue;
                }
                if (go.GetComponent<UI.Graphic>() == null && go.GetComponent<UI.Selectable>() == null)
                {
                    continue;
                }
                Vector3 centre = rect.position, scale = rect.lossyScale;
                if (System.Math.Abs(mouse.x - centre.x) <= System.Math.Abs(rect.sizeDelta.x * scale.x) / 2 && System.Math.Abs(mouse.y - centre.y) <= System.Math.Abs(rect.sizeDelta.y * scale.y) / 2)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class RawImage : Graphic { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// Setting isOn to a new value tells onValueChanged.
    /// </summary>
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>
    /// options are the labels.
    /// </summary>
    public class Dropdown : Selectable
    {
        /// <summary>
        /// Options are plain strings here, while Unity's Dropdown keeps a list of OptionData
        /// entries, each with text and an image.
        /// </summary>
        public List<string> options { get; set; } = new List<string>();
        public int value { get; set; }
    }
}
