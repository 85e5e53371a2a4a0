/*
 * Reparents a dropped, dragged item under this object, but only if it is tagged Move_Enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class parentUpdateDemo : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        if (DragDemo.itemBeingDragged.tag == "Move_Enable")
        {
            DragDemo.itemBeingDragged.transform.SetParent(this.transform);
        }

    }
}
