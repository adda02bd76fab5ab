// Stand-in of uGUI (canvas, graphics, selectables) and its event system, for running the game's views without Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }
}

namespace UnityEngine.U2D
{
    // An atlas has no data file: each sprite it hands out is a blank placeholder carrying the requested name.
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public Sprite GetSprite(string name)
        {
            // Asking again for a name gives back the same cached Sprite, and an unknown name never
            // gives null. Unity's atlas returns a new clone on each call and null when it has no
            // sprite of that name.
            if (!sprites.TryGetValue(name, out var s)) sprites[name] = s = new Sprite { name = name };
            return s;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        [SerializeField] Sprite m_Sprite;
        public Type type;
        public float fillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // Clicks pass only where this and every CanvasGroup above it allow interaction.
        internal bool IsInteractable() => m_Interactable && isActiveAndEnabled && GetComponentsInParentGroups().All(g => g.interactable);
        IEnumerable<CanvasGroup> GetComponentsInParentGroups()
        {
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>()) if (g.enabled) yield return g;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer click presses the button here, whereas uGUI presses only for the left
            // button.
            if (IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get => m_Group; set => m_Group = value; }

        // In a group the old toggle's false is sent before the new toggle's true, as in uGUI.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                // Setting false on a grouped toggle goes through here even when no other toggle is
                // on and allowSwitchOff is false. uGUI forces that toggle back on; this stub
                // blocks switching off only in OnPointerClick.
                if (m_IsOn == value) return;
                if (value && m_Group != null)
                    foreach (var t in m_Group.Toggles().Where(t => t != this && t.m_IsOn)) t.isOn = false;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsInteractable()) return;
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
            isOn = !m_IsOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        internal IEnumerable<Toggle> Toggles() => transform.root.GetComponentsInChildren<Toggle>(true).Where(t => t.group == this);
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float minValue;
        public float maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get => m_Value;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }
        void OnEnable() { current = this; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    /// <summary>
    /// Entries for trigger types other than these six never fire, because only these six handlers
    /// exist here. uGUI's EventTrigger also answers enter, exit, drop, scroll, select and the other
    /// listed types.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
        public void OnPointerDown(PointerEventData d) => Execute(EventTriggerType.PointerDown, d);
        public void OnPointerUp(PointerEventData d) => Execute(EventTriggerType.PointerUp, d);
        public void OnPointerClick(PointerEventData d) => Execute(EventTriggerType.PointerClick, d);
        public void OnBeginDrag(PointerEventData d) => Execute(EventTriggerType.BeginDrag, d);
        public void OnDrag(PointerEventData d) => Execute(EventTriggerType.Drag, d);
        public void OnEndDrag(PointerEventData d) => Execute(EventTriggerType.EndDrag, d);
    }

    // Sends a pointer event to the first object, from the target up, that handles it (as uGUI's ExecuteHierarchy).
    internal static class ExecuteEvents
    {
        internal static GameObject Execute<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call) where T : IEventSystemHandler
        {
            for (var t = target?.transform; t != null; t = t.parent)
            {
                var handlers = t.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers)
                {
                    try { call(h, data); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                return t.gameObject;
            }
            return null;
        }
    }
}
