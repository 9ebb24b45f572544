/*
 * Makes a scroll view whose buttons still respond to short drags. The drag's start position is
 * saved, and on release a press that moved less than MAX_DISTANCE is treated as a click on the
 * button under it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollButtonList : ScrollRect
{
    /// <summary>
    /// Drags shorter than this, in screen units, count as clicks.
    /// </summary>
    const float MAX_DISTANCE = 80.0f;

    Vector2 startPos;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        startPos = eventData.position;

        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        float dis = Vector2.Distance(startPos, eventData.position);
        // A drag from (0, 0) to (30, 40) covers 50, under 80, so it counts as a click.
        if (dis < MAX_DISTANCE )
        {
            // The press may land on a part of the button, such as its label, or on nothing.
            GameObject pressed = eventData.pointerPressRaycast.gameObject;
            Button btn = pressed != null ? pressed.GetComponentInParent<Button>() : null;

            if (btn != null && btn.interactable)
            {
                // Invokes the button's listeners directly, skipping its visual click transition.
                btn.onClick.Invoke();
            }
        }
    }

}
