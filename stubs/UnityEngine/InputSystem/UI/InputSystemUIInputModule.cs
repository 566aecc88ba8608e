// Stand-in for the Unity Input System package (InputSystemUIInputModule): written from the game's calls.
// Each frame turns the move and submit actions into OnMove / OnSubmit on the selected object,
// on unscaled time so menus work while the game is paused. Pointer actions are kept, not read.
using System;
using TMPro;
using UnityEngine.EventSystems;

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : BaseInputModule
    {
        // A move counts once the stick or keys are this far from rest.
        const float k_MoveDeadZone = 0.6f;

        InputActionAsset m_ActionsAsset;
        InputActionReference m_PointAction;
        InputActionReference m_MoveAction;
        InputActionReference m_SubmitAction;
        InputActionReference m_CancelAction;
        InputActionReference m_LeftClickAction;
        InputActionReference m_RightClickAction;
        InputActionReference m_MiddleClickAction;
        InputActionReference m_ScrollWheelAction;
        float m_MoveRepeatDelay = 0.5f;
        float m_MoveRepeatRate = 0.1f;
        [NonSerialized] MoveDirection m_HeldDirection = MoveDirection.None;
        [NonSerialized] float m_NextMoveTime;

        public InputActionAsset actionsAsset
        {
            get { return m_ActionsAsset; }
            set { m_ActionsAsset = value; }
        }

        public InputActionReference point
        {
            get { return m_PointAction; }
            set { m_PointAction = value; }
        }

        public InputActionReference move
        {
            get { return m_MoveAction; }
            set { m_MoveAction = value; }
        }

        public InputActionReference submit
        {
            get { return m_SubmitAction; }
            set { m_SubmitAction = value; }
        }

        public InputActionReference cancel
        {
            get { return m_CancelAction; }
            set { m_CancelAction = value; }
        }

        public InputActionReference leftClick
        {
            get { return m_LeftClickAction; }
            set { m_LeftClickAction = value; }
        }

        public InputActionReference rightClick
        {
            get { return m_RightClickAction; }
            set { m_RightClickAction = value; }
        }

        public InputActionReference middleClick
        {
            get { return m_MiddleClickAction; }
            set { m_MiddleClickAction = value; }
        }

        public InputActionReference scrollWheel
        {
            get { return m_ScrollWheelAction; }
            set { m_ScrollWheelAction = value; }
        }

        // Seconds a move is held before it repeats.
        public float moveRepeatDelay
        {
            get { return m_MoveRepeatDelay; }
            set { m_MoveRepeatDelay = value; }
        }

        // Seconds between repeats after that.
        public float moveRepeatRate
        {
            get { return m_MoveRepeatRate; }
            set { m_MoveRepeatRate = value; }
        }

        public override void Process()
        {
            EventSystem es = eventSystem;
            if (es == null) return;
            GameObject selected = es.currentSelectedGameObject;

            // A focused input field takes the keys: navigation keys type instead of moving.
            TMP_InputField field = selected != null ? selected.GetComponent<TMP_InputField>() : null;
            if (field != null && field.isFocused && field.isActiveAndEnabled)
            {
                m_HeldDirection = MoveDirection.None;
                field.ProcessKeys();
                return;
            }

            InputAction submitAction = Action(m_SubmitAction);
            if (submitAction != null && submitAction.WasPressedThisFrame() && selected != null)
            {
                var data = new BaseEventData(es);
                ExecuteEvents.Execute<ISubmitHandler>(selected, h => h.OnSubmit(data));
                // The submit may have changed the screen: no move on the same frame.
                ReadMove(out _, out _);
                return;
            }

            MoveDirection dir = ReadMove(out Vector2 vector, out bool due);
            if (!due || dir == MoveDirection.None) return;
            selected = es.currentSelectedGameObject;
            if (selected == null) return;
            var axis = new AxisEventData(es) { moveDir = dir };
            ExecuteEvents.Execute<IMoveHandler>(selected, h => h.OnMove(axis));
        }

        // Tracks the held direction: due at once on a new direction, after moveRepeatDelay while
        // held, then every moveRepeatRate.
        MoveDirection ReadMove(out Vector2 vector, out bool due)
        {
            InputAction moveAction = Action(m_MoveAction);
            vector = moveAction != null ? moveAction.ReadValue<Vector2>() : Vector2.zero;
            due = false;
            MoveDirection dir = MoveDirection.None;
            if (vector.sqrMagnitude >= k_MoveDeadZone * k_MoveDeadZone)
            {
                if (Mathf.Abs(vector.x) > Mathf.Abs(vector.y)) dir = vector.x > 0f ? MoveDirection.Right : MoveDirection.Left;
                else dir = vector.y > 0f ? MoveDirection.Up : MoveDirection.Down;
            }
            float now = Time.unscaledTime;
            if (dir == MoveDirection.None)
            {
                m_HeldDirection = MoveDirection.None;
            }
            else if (dir != m_HeldDirection)
            {
                m_HeldDirection = dir;
                m_NextMoveTime = now + m_MoveRepeatDelay;
                due = true;
            }
            else if (now >= m_NextMoveTime - 1e-5f)
            {
                m_NextMoveTime = now + m_MoveRepeatRate;
                due = true;
            }
            return dir;
        }

        static InputAction Action(InputActionReference reference)
        {
            return reference != null ? reference.action : null;
        }
    }
}
