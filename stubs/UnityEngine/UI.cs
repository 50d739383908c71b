// Stand-in for UnityEngine.UI (uGUI): Graphic, Image, Text, Selectable, Button, Slider, ScrollRect,
// CanvasScaler and the layout groups. Nothing is laid out or drawn: each component keeps its state
// (Instantiate copies it, listeners of the events included). A Button runs onClick through its
// OnPointerClick (while active and interactable); a Slider runs onValueChanged when its value
// changes; a ScrollRect follows the Player's finger and runs onValueChanged in LateUpdate when its
// content has moved.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sizes the RectTransform to the sprite's pixel size, as Unity does.
        public override void SetNativeSize()
        {
            RectTransform rt = transform as RectTransform;
            if (m_Sprite == null || rt == null) return;
            rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // As in Unity: interactable, and no CanvasGroup above it (or on it) blocks interaction.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent _onClick;
        public ButtonClickedEvent onClick
        {
            get { return _onClick ?? (_onClick = new ButtonClickedEvent()); }
            set { _onClick = value; }
        }

        // A click: runs the listeners while the button is active, enabled and interactable.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_Value;
        private SliderEvent _onValueChanged;

        public SliderEvent onValueChanged
        {
            get { return _onValueChanged ?? (_onValueChanged = new SliderEvent()); }
            set { _onValueChanged = value; }
        }

        // The range is Unity's default 0..1; a change runs onValueChanged with the new value.
        public virtual float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_Value == v) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        // Unity's defaults: inertia on, deceleration rate 0.135 (the velocity left after a second).
        const float DecelerationRate = 0.135f;

        [SerializeField] private RectTransform m_Content;
        private ScrollRectEvent _onValueChanged;
        private Vector2 _velocity;
        private Vector2 _prevPosition;
        private bool _dragging;
        private Vector2 _pointerStart, _contentStart;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public Vector2 velocity { get { return _velocity; } set { _velocity = value; } }
        public ScrollRectEvent onValueChanged
        {
            get { return _onValueChanged ?? (_onValueChanged = new ScrollRectEvent()); }
            set { _onValueChanged = value; }
        }

        public void StopMovement() { _velocity = Vector2.zero; }

        // A finger drags the content along with it, horizontally (the game's scroll views are
        // horizontal); the content is not held within bounds.
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (m_Content == null) return;
            _pointerStart = EventSystem.ScreenToLocal((RectTransform)transform, eventData.position);
            _contentStart = m_Content.anchoredPosition;
            _dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!_dragging) return;
            float dx = EventSystem.ScreenToLocal((RectTransform)transform, eventData.position).x - _pointerStart.x;
            m_Content.anchoredPosition = new Vector2(_contentStart.x + dx, m_Content.anchoredPosition.y);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { _dragging = false; }

        // As in Unity: while dragged, the velocity follows the content's movement; released, the
        // content glides on at a velocity that decays by DecelerationRate a second (under 1 it
        // stops). Whenever the content has moved since the last frame, onValueChanged runs with
        // the normalized position (0 at the start of the scroll range, 1 at its end).
        private void LateUpdate()
        {
            if (m_Content == null) return;
            float dt = Time.unscaledDeltaTime;
            Vector2 pos = m_Content.anchoredPosition;
            if (_dragging)
                _velocity += ((pos - _prevPosition) / dt - _velocity) * (dt * 10f);
            else if (_velocity.x != 0f)
            {
                _velocity.x *= Mathf.Pow(DecelerationRate, dt);
                if (Mathf.Abs(_velocity.x) < 1f) _velocity.x = 0f;
                pos.x += _velocity.x * dt;
                m_Content.anchoredPosition = pos;
            }
            if (pos.x == _prevPosition.x && pos.y == _prevPosition.y) return;
            _prevPosition = pos;
            onValueChanged.Invoke(NormalizedPosition(pos));
        }

        private Vector2 NormalizedPosition(Vector2 pos)
        {
            RectTransform view = transform as RectTransform;
            float vw = view != null ? view.rect.width : 0f, vh = view != null ? view.rect.height : 0f;
            float rx = m_Content.rect.width - vw, ry = m_Content.rect.height - vh;
            return new Vector2(rx > 0f ? -pos.x / rx : 0f, ry > 0f ? 1f + pos.y / ry : 0f);
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        [SerializeField] private float m_MatchWidthOrHeight;
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        [SerializeField] private float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.UI.Extensions
{
    // Stand-in for the Unity UI Extensions package: src only imports the namespace.
    internal static class UIExtensionsPlaceholder { }
}
