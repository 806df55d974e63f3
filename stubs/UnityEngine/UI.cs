// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: plain data holders with their events;
// nothing is drawn. The host reads them for `show` and presses buttons for `click`.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual void SetNativeSize() { }
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public bool IsInteractable() => interactable && isActiveAndEnabled;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>A press as Unity's pointer click does it: only an active, interactable button reacts.</summary>
        public void Press() { if (IsInteractable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set { if (m_IsOn != value) { m_IsOn = value; onValueChanged.Invoke(value); } } }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;
        /// <summary>Between 0 and 1; a change raises onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v != m_Value) { m_Value = v; onValueChanged.Invoke(v); }
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public string text = "";
        /// <summary>The person finished typing (the host's `type`): sets the text and raises onEndEdit.</summary>
        public void EndEdit(string value) { text = value ?? ""; onEndEdit.Invoke(text); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }
    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Returns the object the pointer is on, as the stand-in EventSystem knows it.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var target = EventSystem.current != null ? EventSystem.pointerTarget : null;
            if (target != null && target.activeInHierarchy && target.transform.IsChildOf(transform))
                resultAppendList.Add(new RaycastResult { gameObject = target });
        }
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseRaycaster : UIBehaviour { }

    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
    }
    public enum EventTriggerType { PointerUp = 3 }
    /// <summary>The calls the inspector gives an object per pointer event; the host's `slide` raises PointerUp as it lets a slider go.</summary>
    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
        public List<Entry> triggers = new List<Entry>();
    }
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// The stand-in event system: nothing is laid out, so it is told which object the pointer is
    /// on (the host's `click` sets the pressed button for its frame).
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem currentSystem;
        public static EventSystem current
        {
            get { if (currentSystem == null) currentSystem = FindObjectOfType<EventSystem>(); return currentSystem; }
        }
        /// <summary>The UI object under the pointer this frame, or null.</summary>
        public static GameObject pointerTarget;
        void OnEnable() { currentSystem = this; }
        public bool IsPointerOverGameObject() => enabled && pointerTarget != null;
    }
}
