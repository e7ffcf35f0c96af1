// Stand-in for Unity's UnityEngine.UI Selectable, Button, InputField, Scrollbar and ScrollRect, plain:
// there is no pointer here, so they keep their settings; Button.onClick is a real UnityEvent that the
// host's part (or a test) can Invoke.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class Scrollbar : Selectable { }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
        }

        private Vector2 m_velocity;   // no drag here: stays zero

        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float decelerationRate { get; set; } = 0.135f;

        public void StopMovement() { m_velocity = Vector2.zero; }
    }
}
