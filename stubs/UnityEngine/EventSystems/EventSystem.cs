// Stand-in for the Unity engine (uGUI EventSystems): written from the game's calls.
// The EventSystem holds the selection and, each frame, lets its input module turn input into events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection { Left, Up, Right, Down, None }

    public interface IEventSystemHandler { }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }

    public abstract class AbstractEventData
    {
        /// <summary>
        /// The body is empty here, so using an event records nothing; in Unity, Use sets the
        /// event's used flag, which the used property reads back.
        /// </summary>
        public virtual void Use() { }
    }

    public class BaseEventData : AbstractEventData
    {
        internal readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir { get; set; }

        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    // No pointer is simulated; the type exists for the handlers' signatures.
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        public abstract void Process();
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled EventSystems, the current one first.
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

        [NonSerialized] GameObject m_CurrentSelected;
        [NonSerialized] bool m_SelectionGuard;

        public static EventSystem current
        {
            get
            {
                s_Enabled.RemoveAll(e => e == null);
                return s_Enabled.Count > 0 ? s_Enabled[0] : null;
            }
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        internal override void OnEngineEnable()
        {
            base.OnEngineEnable();
            // The newest enabled EventSystem goes to the front and becomes current. Unity instead
            // appends an enabled EventSystem to the end of its list, so the first one enabled
            // stays current.
            s_Enabled.Remove(this);
            s_Enabled.Insert(0, this);
        }

        internal override void OnEngineDisable()
        {
            s_Enabled.Remove(this);
            base.OnEngineDisable();
        }

        // The old selection gets OnDeselect, then the new one OnSelect.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected) return;
            m_SelectionGuard = true;
            try
            {
                var data = new BaseEventData(this);
                ExecuteEvents.Execute<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(data));
                m_CurrentSelected = selected;
                ExecuteEvents.Execute<ISelectHandler>(m_CurrentSelected, h => h.OnSelect(data));
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        // Only the current EventSystem runs its first enabled input module.
        protected virtual void Update()
        {
            if (current != this) return;
            foreach (BaseInputModule module in GetComponents<BaseInputModule>())
            {
                if (!module.isActiveAndEnabled) continue;
                module.Process();
                break;
            }
        }
    }

    // Sends an event to every active and enabled handler component on the target object.
    internal static class ExecuteEvents
    {
        internal static bool Execute<T>(GameObject target, Action<T> call) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool handled = false;
            foreach (Component c in target.GetComponents<Component>())
            {
                if (!(c is T handler)) continue;
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                handled = true;
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handled;
        }
    }
}
