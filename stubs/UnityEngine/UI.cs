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
        public Material material;
        public RectTransform rectTransform => (RectTransform)transform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual void SetAllDirty() { }
        public virtual void SetNativeSize() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color.a = alpha; }
        public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) { color = c; }
    }
    public class MaskableGraphic : Graphic { public bool maskable = true; }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize = 14;
        public Font font;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool supportRichText = true;
        public bool resizeTextForBestFit;
        public float lineSpacing = 1;
        public float preferredWidth => text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        public Sprite overrideSprite { get => sprite; set => sprite = value; }
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1;
        public bool preserveAspect;
        public bool fillClockwise = true;
        public int fillOrigin;
    }
    public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect; }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public bool IsInteractable() => interactable && isActiveAndEnabled;
        public virtual void Select() { }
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
        public ToggleGroup group;
        public Graphic graphic;
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set { if (m_IsOn != value) { m_IsOn = value; onValueChanged.Invoke(value); } } }
        public void SetIsOnWithoutNotify(bool value) => m_IsOn = value;
    }
    public class ToggleGroup : UIBehaviour { public bool allowSwitchOff; }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        public RectTransform fillRect, handleRect;
        [SerializeField] float m_Value;
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v != m_Value) { m_Value = v; onValueChanged.Invoke(v); }
            }
        }
        public float normalizedValue { get => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue); set => this.value = minValue + value * (maxValue - minValue); }
        public void SetValueWithoutNotify(float v) => m_Value = v;
    }

    public class Scrollbar : Selectable { public float value; public float size; }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int characterLimit;
        public ContentType contentType;
        public Text textComponent;
        public Graphic placeholder;
        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (m_Text == value) return;
                m_Text = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
        /// <summary>The person finished typing (the host's `type`): sets the text and raises onEndEdit.</summary>
        public void EndEdit(string value) { text = value; onEndEdit.Invoke(text); }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true;
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
        public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public void StopMovement() => velocity = Vector2.zero;
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(1080, 1920);
        public float matchWidthOrHeight;
    }
    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Returns the object the pointer is on, as the stand-in EventSystem knows it.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var target = EventSystem.current != null ? EventSystem.current.PointerTarget : null;
            if (target != null && target.activeInHierarchy && target.transform.IsChildOf(transform))
                resultAppendList.Add(new RaycastResult { gameObject = target });
        }
    }
    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }
    public class Outline : UIBehaviour { public Color effectColor; }
    public class Shadow : UIBehaviour { public Color effectColor; }
    public class LayoutElement : UIBehaviour { public float minWidth, minHeight, preferredWidth, preferredHeight, flexibleWidth, flexibleHeight; public bool ignoreLayout; }
    public class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childForceExpandWidth, childForceExpandHeight, childControlWidth, childControlHeight; }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize, spacing; public int constraintCount; }
    public class ContentSizeFitter : UIBehaviour { }
    public class AspectRatioFitter : UIBehaviour { public float aspectRatio; }
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    [Serializable] public class RectOffset { public int left, right, top, bottom; }
    public class Font : Object { }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public float scaleFactor = 1;
        public Canvas rootCanvas => transform.root.GetComponent<Canvas>() ?? this;
        public static void ForceUpdateCanvases() { }
    }
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }
    public class BaseRaycaster : UIBehaviour { }

    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } public GameObject selectedObject; }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
        public int pointerId;
        public int clickCount;
        public InputButton button;
        public GameObject pointerPress;
        public GameObject pointerEnter;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;
    }
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public int index;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
        public bool isValid => gameObject != null;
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
            set => currentSystem = value;
        }
        /// <summary>The UI object under the pointer this frame, or null.</summary>
        public static GameObject pointerTarget;
        public GameObject PointerTarget => pointerTarget;
        public GameObject currentSelectedGameObject { get; private set; }
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;
        void OnEnable() { currentSystem = this; }
        public bool IsPointerOverGameObject() => enabled && pointerTarget != null;
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            if (pointerTarget != null && pointerTarget.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = pointerTarget });
        }
    }
    public class StandaloneInputModule : UIBehaviour { }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
