// Stand-in for UnityEngine.UI and the canvas components: they keep their values (text,
// sprite, colour, fill, interactable...) and a Button's onClick runs its listeners when the
// host clicks it. Nothing is drawn.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        public void SetNativeSize()
        {
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Mask : Behaviour
    {
    }

    public class GraphicRaycaster : Behaviour
    {
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            return interactable && isActiveAndEnabled;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    // A dragged scroll area: the drag moves its content along the scroll's axes (no inertia).
    public class ScrollRect : Behaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;

        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector3 position = content.localPosition;
            if (horizontal) position.x += eventData.delta.x;
            if (vertical) position.y += eventData.delta.y;
            content.localPosition = position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public class InputField : Selectable
    {
        public enum CharacterValidation
        {
            None = 0,
            Integer = 1,
            Decimal = 2,
            Alphanumeric = 3,
            Name = 4,
            EmailAddress = 5
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string value = "";
        public CharacterValidation characterValidation;
        // The Text that shows the field's text, and the listeners of its changes (the scene wires them).
        public Text textComponent;
        public OnChangeEvent onValueChange = new OnChangeEvent();

        public string text
        {
            get { return value; }
            set
            {
                this.value = value ?? "";
                if (textComponent != null) textComponent.text = this.value;
                onValueChange.Invoke(this.value);
            }
        }
    }
}
