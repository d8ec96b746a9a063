// Stand-in for the Unity engine: UI components (text, image, button, input field) and events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components; their object gets a RectTransform.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        Image m_Image;

        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }

        /// <summary>The image that shows the state; by default the one on the same object.</summary>
        public Image image { get => m_Image != null ? m_Image : GetComponent<Image>(); set => m_Image = value; }
    }

    /// <summary>
    /// Nothing in this stub ever invokes onClick; in Unity a click or submit on an interactable
    /// button does.
    /// </summary>
    public class Button : Selectable
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
    }

    /// <summary>Setting text from code does not send onEndEdit.</summary>
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
    }
}
