// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, PointerEventData, RaycastResult).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        protected virtual void OnEnable()
        {
            current = this;
        }

        protected virtual void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        // Fills the list with the active graphics (raycastTarget, not under a CanvasGroup that blocks no raycasts)
        // whose screenRect holds the pointer; later-created first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Graphic[] graphics = FindObjectsOfType<Graphic>(false);
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic graphic = graphics[i];
                if (graphic == null || !graphic.enabled || !graphic.gameObject.activeInHierarchy || !graphic.raycastTarget)
                {
                    continue;
                }
                if (!Contains(graphic.screenRect, eventData.position) || !GroupsBlockRaycasts(graphic.transform))
                {
                    continue;
                }
                raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
        }

        private static bool Contains(Rect rect, Vector2 point)
        {
            return rect.width > 0f && rect.height > 0f
                && point.x >= rect.x && point.x < rect.x + rect.width
                && point.y >= rect.y && point.y < rect.y + rect.height;
        }

        private static bool GroupsBlockRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}
