using UnityEngine;
using UnityEngine.EventSystems;

public class parentUpdate : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        // The dropped item is put under this panel; drag.OnEndDrag then decides by the panel's name.
        drag.itemBeingDragged.transform.SetParent(this.transform);
    }
}
