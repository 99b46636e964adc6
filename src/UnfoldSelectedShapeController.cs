/*
 * Receives drag events over the selected shape; the contexts are captured in Start, and neither
 * handler currently changes any state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UnfoldSelectedShapeController : MonoBehaviour, 
    IBeginDragHandler,
    IDragHandler
{
    private Contexts _contexts;

    private void Start()
    {
        _contexts = Contexts.sharedInstance;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_contexts.game.isSelectedShape == false)
            return;
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
