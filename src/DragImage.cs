/*
 * Lets the user drag an image to follow the mouse, and snaps it back to its starting local
 * position when the drag ends or a SendImagePos notification arrives. Awake records that position
 * and subscribes, and OnDestroy unsubscribes. A drop made while OtherCollision.isTrigger is false
 * also posts ResetImagePos with 3.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image image;

    private Vector2 oldpos;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // The position is captured once in Awake, before any drag, so every reset returns to the
        // initial layout position.
        oldpos = image.transform.localPosition;
        Core.Singleton<Core.Notification>.getSingleton().AddObserver((int) NotificationID.SendImagePos, UpdateImagePos);
    }

    private void OnDestroy()
    {
        Core.Singleton<Core.Notification>.getSingleton().RemoveObserver((int) NotificationID.SendImagePos, UpdateImagePos);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        image.transform.position = Input.mousePosition;
    }

    public void OnDrag(PointerEventData eventData)
    {
        image.transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OtherCollision.isTrigger == false)
        {
            Core.Singleton<Core.Notification>.getSingleton().Post((int) NotificationID.ResetImagePos, 3);
        }

        // This runs whether or not the notification was posted, so the image always returns home
        // on drop.
        image.transform.localPosition = oldpos;
    }

    private void UpdateImagePos(object num)
    {
        image.transform.localPosition = oldpos;
    }
}
