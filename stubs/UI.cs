// Stand-in for Unity's UI (UnityEngine.UI: Text, Image) and drag events (UnityEngine.EventSystems). Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>
        /// The event system is ignored; Unity's event data keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem = null) { }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
