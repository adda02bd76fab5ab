/*
 * Shows a sprite in the icon image and remembers the 2D trigger collider most recently entered,
 * clearing it only when that same collider is exited.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragIcon : UIBase
{
    [UIItem("picIcon")]
    Image picIcon;

    private Collider2D triggerCollider;

    public Collider2D TriggerCollider
    {
        get
        {
            return triggerCollider;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        triggerCollider = other;
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        // Exiting any other collider leaves the stored one in place.
        if(other == TriggerCollider)
        {
            triggerCollider = null;
        }
    }
    public void RefreshUI(Sprite sprite)
    {
        this.picIcon.sprite = sprite;
    }
}
