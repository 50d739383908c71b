// Stand-in for UnityEngine.EventSystems: EventSystem (current, selected object), the pointer
// handler interface src implements, and the event data. There is no real pointer: the Player
// invokes handlers with `call`.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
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
    }
}
