// Stand-in for the Unity engine, not the engine: events, UI components, TextMesh Pro texts and pointer events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> persistent = new List<UnityAction>();
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        // What a scene file wires; RemoveAllListeners leaves it, and it is called first.
        public void AddPersistentListener(UnityAction call)
        {
            persistent.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in persistent.Concat(listeners).ToList()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;

        internal override string Describe()
        {
            return color.ToString();
        }
    }

    public class Image : Graphic { }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;

        internal override string Describe()
        {
            return interactable ? "button" : "button, not clickable";
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";

        internal override string Describe()
        {
            return "\"" + text + "\" " + color;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public Vector2 delta;
        public Vector2 scrollDelta;
        public RaycastResult pointerCurrentRaycast;
        public bool used;

        public void Use()
        {
            used = true;
        }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IScrollHandler { void OnScroll(PointerEventData eventData); }
}
