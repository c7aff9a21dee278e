// Stand-in for Unity's event system (UnityEngine.EventSystems): the current EventSystem with its
// selected object, event data and the handler interfaces. EventSystem.Click is this stand-in's own
// host entry: a user's mouse click on a GameObject.
using System;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_Current;
        GameObject m_CurrentSelected;

        /// <summary>The enabled EventSystem of the scene (the first one found).</summary>
        public static EventSystem current =>
            s_Current != null && s_Current.isActiveAndEnabled ? s_Current : (s_Current = FindObjectOfType<EventSystem>());
        public GameObject currentSelectedGameObject => m_CurrentSelected;

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == m_CurrentSelected) return;
            var data = new BaseEventData(this);
            Execute<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(data));
            m_CurrentSelected = selected;
            Execute<ISelectHandler>(selected, h => h.OnSelect(data));
        }

        /// <summary>Host side: a user's click on the object, as the input module sends it: pointer
        /// enter, down, up, click and exit, each to the handlers of the object's components.</summary>
        public static void Click(GameObject go)
        {
            var data = new PointerEventData(current);
            if (current != null && current.m_CurrentSelected != go) current.SetSelectedGameObject(null);   // a press elsewhere deselects
            Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Execute<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data));
        }

        /// <summary>Sends an event to the object's enabled handlers; an exception is logged, as in Unity.</summary>
        static void Execute<T>(GameObject go, Action<T> send)
        {
            if (go == null) return;
            foreach (var h in go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled))
                try { send(h); } catch (Exception ex) { Debug.LogException(ex); }
        }
    }
}
