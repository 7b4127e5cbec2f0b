// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and pointer dispatch
// (UnityEngine.EventSystems). Nothing is drawn; Graphic.Describe is what the host's `screen` prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners bound in a view (persistent, copied by Instantiate) and added at run time (not copied).</summary>
    public abstract class UnityEventBase
    {
        private class PersistentCall
        {
            public Object target;
            public MethodInfo method;
            public object argument;
            public bool hasArgument;
        }
        private List<PersistentCall> persistent = new List<PersistentCall>();

        internal void AddPersistent(Object target, MethodInfo method, object argument, bool hasArgument)
        {
            persistent.Add(new PersistentCall { target = target, method = method, argument = argument, hasArgument = hasArgument });
        }

        internal UnityEventBase CopyWith(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall p in persistent)
                copy.AddPersistent((Object)Lifecycle.MapValue(p.target, map), p.method, Lifecycle.MapValue(p.argument, map), p.hasArgument);
            return copy;
        }

        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (PersistentCall p in persistent.ToArray())
            {
                if (p.target == null) continue;
                object[] args = null;
                if (p.method.GetParameters().Length == 1)
                    args = new[] { p.hasArgument ? p.argument : hasDynamic ? dynamicArgument : null };
                try { p.method.Invoke(p.target, args); }
                catch (TargetInvocationException e) { Host.LogException(e.InnerException); }
            }
        }

        protected static void Guard(Action call)
        {
            try { call(); } catch (Exception e) { Host.LogException(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in listeners.ToArray()) Guard(() => a());
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in listeners.ToArray()) Guard(() => a(arg0));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress;
        public GameObject pointerEnter;
        public Vector2 position;
        public PointerEventData(GameObject target) { pointerPress = target; pointerEnter = target; }
    }

    public static class ExecuteEvents
    {
        /// <summary>Sends to the first object from target upward with an active handler; returns that object.</summary>
        public static GameObject Send<T>(GameObject target, Action<T> handler) where T : IEventSystemHandler
        {
            for (Transform t = target == null ? null : target.transform; t != null; t = t.parent)
            {
                List<T> handlers = t.gameObject.components
                    .Where(c => c is T && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try { handler(h); } catch (Exception e) { Host.LogException(e); }
                }
                return t.gameObject;
            }
            return null;
        }
    }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>What the host's `screen` shows of a visible UI component, or null.</summary>
        internal static string Describe(Behaviour b)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (b is Text) return string.IsNullOrEmpty(((Text)b).text) ? null : "\"" + ((Text)b).text.Replace("\n", "\\n") + "\"";
            if (b is Image && ((Image)b).sprite != null)
            {
                Image image = (Image)b;
                return "sprite=" + image.sprite.name + (image.type == Image.Type.Filled ? " fill=" + image.fillAmount.ToString("0.##", inv) : "");
            }
            if (b is Toggle) return "[toggle " + (((Toggle)b).isOn ? "on" : "off") + "]";
            if (b is Button) return ((Button)b).interactable ? "[button]" : "[button disabled]";
            if (b is Slider) return "[slider " + ((Slider)b).value.ToString("0.##", inv) + "]";
            return null;
        }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1;
        /// <summary>
        /// Empty here; Unity resizes the RectTransform to the sprite's native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        /// <summary>Lines times the font size, wrapping at about half a font size a character.</summary>
        public float preferredHeight
        {
            get
            {
                float width = Mathf.Max(1, ((RectTransform)transform).sizeDelta.x);
                int lines = (text ?? "").Split('\n').Sum(l => Math.Max(1, (int)Math.Ceiling(l.Length * fontSize * 0.5f / width)));
                return lines * fontSize * 1.15f;
            }
        }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable = true;
        /// <summary>
        /// These pointer handlers do nothing, so there are no colour or sprite transitions and no
        /// selection, as there would be in Unity.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] private bool m_IsOn = true;
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    /// <summary>
    /// No drag or pointer handling: the value changes only when code sets it, while Unity's Slider
    /// follows the pointer.
    /// </summary>
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        [SerializeField] private float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// A plain value: setting it moves no content, unlike Unity, where it scrolls the content.
        /// </summary>
        public float verticalNormalizedPosition { get; set; } = 1;
    }

    /// <summary>
    /// This class and its subclasses do no layout, so children keep whatever positions code gives
    /// them; Unity's layout groups arrange them.
    /// </summary>
    public class LayoutGroup : UIBehaviour { }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine
{
    public class Material : Object { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        /// <summary>
        /// Stored only: Button and Toggle here check just their own interactable field, while
        /// Unity's Selectable also turns non-interactable under a CanvasGroup whose interactable is
        /// false.
        /// </summary>
        public bool interactable = true;
    }
}
