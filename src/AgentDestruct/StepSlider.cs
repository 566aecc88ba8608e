using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AgentDestruct
{
    /// <summary>
    /// A slider that left/right moves by `step` when there is nothing to navigate to on
    /// that side; otherwise navigation works as usual.
    /// </summary>
    public class StepSlider : Slider
    {
        public float step = 1f;

        public override void OnMove(AxisEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                // Left only changes the value when nothing is wired to the left. Any neighbour
                // takes priority.
                if (eventData.moveDir == MoveDirection.Left && FindSelectableOnLeft() == null)
                {
                    value = Mathf.Clamp(value - step, minValue, maxValue);
                    // Marks the event as used.
                    eventData.Use();
                    return;
                }
                if (eventData.moveDir == MoveDirection.Right && FindSelectableOnRight() == null)
                {
                    value = Mathf.Clamp(value + step, minValue, maxValue);
                    eventData.Use();
                    return;
                }
            }
            // Up/down moves, and any move while the slider is inactive or not interactable,
            // navigate as usual.
            base.OnMove(eventData);
        }
    }
}
