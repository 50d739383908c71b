// Stand-in for UnityEngine.EventSystems: EventSystem (current, selected object), the pointer
// handler interfaces, the event data and EventTrigger. Taps on buttons are sent with the Player's
// `call`; the Player's finger (Input) drags: EventSystem.Update, as Unity's touch input module,
// hands it to the topmost drag handler whose rect is under the press (begin drag on the first move,
// drag on each move, end drag on the lift).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public enum EventTriggerType { BeginDrag, EndDrag }

    // The scene file's EventTrigger: each entry's callback runs on its event.
    public class EventTrigger : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable] public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }

        public List<Entry> triggers = new List<Entry>();

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers) if (entry.eventID == id) entry.callback.Invoke(eventData);
        }
        public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
    }

    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        private static EventSystem _fallback;

        // The first enabled EventSystem, as in Unity. A scene without one gets a stand-in that lives
        // outside every scene (so code that clears the selection does not fail).
        public static EventSystem current
        {
            get
            {
                for (int i = _systems.Count - 1; i >= 0; i--)
                    if (_systems[i] == null) _systems.RemoveAt(i);
                if (_systems.Count > 0) return _systems[0];
                if (_fallback == null) _fallback = EngineLoop.NewPrefab("EventSystem").AddComponent<EventSystem>();
                return _fallback;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        private void OnEnable() { if (!_systems.Contains(this)) _systems.Add(this); }
        private void OnDisable() { _systems.Remove(this); }

        private GameObject _dragTarget;
        private bool _dragging;

        private void Update()
        {
            if (current != this || Input.touchCount == 0) return;
            Touch touch = Input.GetTouch(0);
            PointerEventData data = new PointerEventData(this) { position = touch.position };
            if (touch.phase == TouchPhase.Began)
            {
                _dragTarget = EngineLoop.AllObjects.LastOrDefault(go => go.activeInHierarchy && go.GetComponent<IDragHandler>() != null &&
                    Contains((RectTransform)go.transform, touch.position));
                _dragging = false;
            }
            else if (_dragTarget == null) return;
            else if (touch.phase == TouchPhase.Moved)
            {
                if (!_dragging) Send<IBeginDragHandler>(h => h.OnBeginDrag(data));
                _dragging = true;
                Send<IDragHandler>(h => h.OnDrag(data));
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                if (_dragging) Send<IEndDragHandler>(h => h.OnEndDrag(data));
                _dragTarget = null;
            }
        }

        // As Unity's ExecuteEvents: every component of the target that handles the event.
        private void Send<T>(Action<T> handle)
        {
            foreach (T handler in _dragTarget.GetComponents<T>()) handle(handler);
        }

        private static bool Contains(RectTransform rt, Vector2 screen)
        {
            Vector2 p = ScreenToLocal(rt, screen);
            Rect r = rt.rect;
            return p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax;
        }

        // A screen point in a RectTransform's local space: the root canvas covers the screen.
        internal static Vector2 ScreenToLocal(RectTransform rt, Vector2 screen)
        {
            Transform root = rt.root;
            Rect canvas = ((RectTransform)root).rect;
            Vector3 local = new Vector3((screen.x / Screen.width - 0.5f) * canvas.width, (screen.y / Screen.height - 0.5f) * canvas.height, 0f);
            Vector3 p = rt.InverseTransformPoint(root.TransformPoint(local));
            return new Vector2(p.x, p.y);
        }
    }
}
