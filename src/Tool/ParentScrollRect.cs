/*
 * Scroll view that keeps ScrollRect's own drag scrolling and, on each drag phase, logs the pointer
 * delta, then calls a matching public method.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Tool
{
    public class ParentScrollRect : ScrollRect
    {
        public ParentScrollRect() : base()
        {
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            // The base call runs first, so ScrollRect handles the drag before the log and the
            // hook.
            base.OnBeginDrag(eventData);
            Debug.Log("OnBeginDrag" + eventData.delta);
            BeginDrag(eventData);
        }

        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            Debug.Log("OnDrag" + eventData.delta);
            Drag(eventData);
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
            Debug.Log("OnEndDrag" + eventData.delta);
            EndDrag(eventData);
        }
        /// <summary>
        /// These hooks are public, so other code can also call them directly.
        /// </summary>
        public void BeginDrag(PointerEventData eventData) { }
        public void Drag(PointerEventData eventData) { }
        public void EndDrag(PointerEventData eventData) { }
    }
}
