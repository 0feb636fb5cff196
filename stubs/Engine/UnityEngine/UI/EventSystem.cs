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

        // Fills the list with the active raycastTarget graphics whose screenRect holds the pointer; later-created first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            Graphic[] graphics = FindObjectsOfType<Graphic>(false);
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic graphic = graphics[i];
                if (graphic == null || !graphic.gameObject.activeInHierarchy || !graphic.raycastTarget)
                {
                    continue;
                }
                if (!Contains(graphic.screenRect, eventData.position))
                {
                    continue;
                }
                // Each hit adds an empty RaycastResult in this stub, so callers can count hits but
                // not tell which graphic was hit, unlike Unity, whose result names the hit object.
                raycastResults.Add(new RaycastResult());
            }
        }

        private static bool Contains(Rect rect, Vector2 point)
        {
            return rect.width > 0f && rect.height > 0f
                && point.x >= rect.x && point.x < rect.x + rect.width
                && point.y >= rect.y && point.y < rect.y + rect.height;
        }

    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
    }
}
