// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: values and events only, no layout
// and no drawing. The host's click, type and drag commands reach them through Click/Type/Drag below.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call the view wires (a prefab's inspector listener): a component, a method and an optional argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public string argument;

        internal void Invoke(object[] args)
        {
            if (!target) return;
            var methods = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == methodName).ToArray();
            var zero = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            var one = methods.FirstOrDefault(m => m.GetParameters().Length == 1);
            if (argument != null && one != null)
                one.Invoke(target, new[] { Convert.ChangeType(argument, one.GetParameters()[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) });
            else if (args.Length == 1 && one != null) one.Invoke(target, args);
            else if (zero != null) zero.Invoke(target, null);
            else throw new MissingMethodException(target.GetType().Name, methodName);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();
        internal void AddPersistentCall(Object target, string method, string argument)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method, argument = argument });
        }
        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
        public void RemoveAllListeners() { runtime.Clear(); }
        protected void InvokeAll(params object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray()) call.Invoke(args);
            foreach (var d in runtime.ToArray()) d.DynamicInvoke(args);
        }
        protected void Add(Delegate d) { if (runtime == null) runtime = new List<Delegate>(); runtime.Add(d); }
        protected void Remove(Delegate d) { runtime?.Remove(d); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { public GameObject selectedObject; }
    public enum InputButton { Left, Right, Middle }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, pressPosition, delta;
        public InputButton button;
        public int pointerId, clickCount = 1;
        public GameObject pointerPress, pointerDrag, pointerEnter;
        public PointerEventData(EventSystem system) { }
        public PointerEventData() { }
    }
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        /// <summary>
        /// Always false here, unlike Unity, which tests the pointer against raycast targets.
        /// </summary>
        public bool IsPointerOverGameObject() { return false; }
        public GameObject currentSelectedGameObject;
        public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }
    public interface ICanvasElement { }
    public class VertexHelper { public void Clear() { } public int currentVertCount { get { return 0; } } }
    public sealed class CanvasRenderer : Component { }

    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget = true;
        public Material material;
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetNativeSize() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }
    public class MaskableGraphic : Graphic { public bool maskable = true; }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        /// <summary>
        /// Shares m_Sprite with sprite here, so assigning overrideSprite replaces sprite; in Unity
        /// it is a separate override and sprite is kept.
        /// </summary>
        public Sprite overrideSprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public override Texture mainTexture { get { return m_Texture; } }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public TextAnchor alignment;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public Font font;
        public bool supportRichText = true;
        public float lineSpacing = 1;
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public bool IsInteractable() { return m_Interactable; }
        /// <summary>
        /// Does nothing here, while Unity's Select makes this the EventSystem's selected object.
        /// </summary>
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group = value; if (m_Group != null && m_IsOn) m_Group.NotifyOn(this); }
        }
        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            // The guard that keeps the last toggle of a group without allowSwitchOff on applies
            // only when notifying, so SetIsOnWithoutNotify(false) can leave the group with none
            // on; Unity turns that toggle back on while the group is active.
            if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.ActiveToggles().Count() == 1 && notify) return;
            m_IsOn = value;
            if (value && m_Group != null) m_Group.NotifyOn(this);
            if (notify) onValueChanged.Invoke(value);
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();
        IEnumerable<Toggle> Members()
        {
            return transform.root.GetComponentsInChildren<Toggle>(true).Where(t => t.group == this);
        }
        internal void NotifyOn(Toggle on) { foreach (var t in Members()) if (t != on && t.isOn) t.isOn = false; }
        public IEnumerable<Toggle> ActiveToggles() { return Members().Where(t => t.isOn); }
        public bool AnyTogglesOn() { return ActiveToggles().Any(); }
        public void SetAllTogglesOff() { bool allowed = allowSwitchOff; allowSwitchOff = true; foreach (var t in Members()) t.isOn = false; allowSwitchOff = allowed; }
        /// <summary>
        /// Registration does nothing here: Members() finds the group's toggles by scanning under
        /// the root, inactive ones included, while Unity counts only toggles registered while
        /// enabled.
        /// </summary>
        public void RegisterToggle(Toggle t) { }
        public void UnregisterToggle(Toggle t) { }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public ContentType contentType;
        public LineType lineType;
        public int characterLimit;
        public Text textComponent;
        public Graphic placeholder;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        /// <summary>
        /// Never true here, and ActivateInputField and DeactivateInputField below do nothing, as
        /// this stub has no focus.
        /// </summary>
        public bool isFocused { get { return false; } }
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (contentType == ContentType.IntegerNumber || contentType == ContentType.DecimalNumber) v = Number(v);
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>Keeps the digits, a leading '-' and, in a decimal field, the first '.'.</summary>
        string Number(string v)
        {
            string kept = "";
            foreach (char c in v)
                if (c >= '0' && c <= '9' || c == '-' && kept.Length == 0 || c == '.' && contentType == ContentType.DecimalNumber && !kept.Contains(".")) kept += c;
            return kept;
        }
        public void ActivateInputField() { }
        public void DeactivateInputField() { }
    }

    /// <summary>A drag moves the value by its X over the control's width.</summary>
    public class Slider : Selectable, IDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float minValue = 0, maxValue = 1;
        public bool wholeNumbers;
        public Direction direction;
        public RectTransform fillRect, handleRect;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue { get { return maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue); } set { this.value = minValue + value * (maxValue - minValue); } }
        /// <summary>
        /// Clamps but skips the wholeNumbers rounding that the value setter applies; Unity rounds
        /// here too, so 2.6 with wholeNumbers stays 2.6 in this stub but becomes 3 in Unity.
        /// </summary>
        public void SetValueWithoutNotify(float v) { m_Value = Mathf.Clamp(v, minValue, maxValue); }
        public virtual void OnDrag(PointerEventData eventData)
        {
            // direction is ignored, so vertical and right-to-left sliders still follow X; Unity
            // maps the pointer position along the slider's direction. With width 200, minValue 0,
            // maxValue 10 and delta.x 20, the value grows by 1.
            if (IsActive() && IsInteractable()) normalizedValue += eventData.delta.x / ((RectTransform)transform).rect.width;
        }
    }

    public class Scrollbar : Selectable, IDragHandler
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        public float size = 0.2f;
        public int numberOfSteps;
        public RectTransform handleRect;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            // Moves by X over the width regardless of size or handle; Unity measures the drag
            // along the scrollbar's direction within the handle's free range.
            if (IsActive() && IsInteractable()) value += eventData.delta.x / ((RectTransform)transform).rect.width;
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [SerializeField] Vector2 m_NormalizedPosition = new Vector2(0, 1);
        /// <summary>
        /// Setting this only stores the value and fires onValueChanged, even when it is unchanged,
        /// and content does not move; Unity repositions content to match.
        /// </summary>
        public Vector2 normalizedPosition { get { return m_NormalizedPosition; } set { m_NormalizedPosition = value; onValueChanged.Invoke(value); } }
        public float horizontalNormalizedPosition { get { return m_NormalizedPosition.x; } set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); } }
        public float verticalNormalizedPosition { get { return m_NormalizedPosition.y; } set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); } }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            // Moves content by the raw delta with no clamping, elasticity or inertia, and leaves
            // normalizedPosition and the scrollbars as they were, unlike Unity.
            if (content != null) content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }
    [Serializable] public class RectOffset { public int left, right, top, bottom; }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; public bool childControlWidth, childControlHeight, childForceExpandWidth, childForceExpandHeight; }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount;
    }
    public class ContentSizeFitter : UIBehaviour { }
    public class LayoutElement : UIBehaviour { public float minWidth, minHeight, preferredWidth, preferredHeight; }
    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }
    public class GraphicRaycaster : UIBehaviour { }
    public class Outline : UIBehaviour { public Color effectColor; }
    public class Shadow : UIBehaviour { public Color effectColor; }
}
