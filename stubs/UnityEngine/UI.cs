// Stand-in for Unity's UI (UnityEngine.UI): graphics with a plain colour, and the selectables with
// Unity's selection states (pointer, selection, interactable) and their colour tint on the target
// graphic; Button, Toggle, InputField, Dropdown, Slider and CanvasScaler.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic
    {
        /// <summary>Sizes the rect to the sprite; with no sprite (the stand-in draws none) Unity leaves it as is.</summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor, disabledColor;
        public float colorMultiplier;
        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color32(255, 255, 255, 255), highlightedColor = new Color32(245, 245, 245, 255),
            pressedColor = new Color32(200, 200, 200, 255), selectedColor = new Color32(245, 245, 245, 255),
            disabledColor = new Color32(200, 200, 200, 128), colorMultiplier = 1f,
        };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;
        bool isPointerInside, isPointerDown, hasSelection;

        public Transition transition { get => m_Transition; set { m_Transition = value; OnSetProperty(); } }
        public ColorBlock colors { get => m_Colors; set { m_Colors = value; OnSetProperty(); } }
        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                OnSetProperty();
            }
        }
        /// <summary>
        /// Only the component's own flag counts here. Unity's IsInteractable also returns false
        /// when a parent CanvasGroup blocks interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled : isPointerDown ? SelectionState.Pressed
            : hasSelection ? SelectionState.Selected : isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) hasSelection = true;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            // Only the flags are cleared, and the target graphic keeps its last tint. Unity's
            // OnDisable also resets the tint at once.
            isPointerInside = isPointerDown = hasSelection = false;
            base.OnDisable();
        }

        void OnSetProperty() => DoStateTransition(currentSelectionState, false);
        void Evaluate() { if (IsActive() && IsInteractable()) DoStateTransition(currentSelectionState, false); }

        /// <summary>ColorTint: the target graphic takes the state's colour times the multiplier
        /// (at once: the stand-in draws no fades).</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (!gameObject.activeInHierarchy || m_Transition != Transition.ColorTint || m_TargetGraphic == null) return;
            var c = state switch
            {
                SelectionState.Highlighted => m_Colors.highlightedColor, SelectionState.Pressed => m_Colors.pressedColor,
                SelectionState.Selected => m_Colors.selectedColor, SelectionState.Disabled => m_Colors.disabledColor,
                _ => m_Colors.normalColor,
            };
            // Here the tint overwrites the graphic's own color. Unity tints through the
            // CanvasRenderer with a cross-fade and leaves Graphic.color as it was set.
            m_TargetGraphic.color = c * m_Colors.colorMultiplier;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Here any pointer button presses and selects. Unity's Selectable ignores every button
            // but the left one.
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
            isPointerDown = true;
            Evaluate();
        }
        public virtual void OnPointerUp(PointerEventData eventData) { isPointerDown = false; Evaluate(); }
        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; Evaluate(); }
        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; Evaluate(); }
        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; Evaluate(); }
        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; Evaluate(); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();   // runtime listeners only: a copy starts empty
        public ButtonClickedEvent onClick => m_OnClick;

        void Press() { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public virtual void OnPointerClick(PointerEventData eventData) => Press();
        public virtual void OnSubmit(BaseEventData eventData) => Press();
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public readonly ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public readonly OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get => m_Text;
            set { value ??= ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData { public string text { get; set; } }
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        public List<OptionData> options => m_Options;
        public int value
        {
            get => m_Value;
            // No onValueChanged fires and no caption is refreshed here. Unity's Dropdown does both
            // when the value changes.
            set { if (m_Options.Count > 0) m_Value = System.Math.Clamp(value, 0, m_Options.Count - 1); }
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        /// <summary>
        /// No onValueChanged fires here. Unity's Slider invokes it when the clamped value changes.
        /// </summary>
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }
}
