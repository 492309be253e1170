/*
 * Base for selectable shop items. The static itemBeingUsed is shared by every subclass, and
 * OnSelect calls SelectItem only while no item is in use.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public abstract class InteractiveItem : ShopItem
{
    protected static InteractiveItem itemBeingUsed;

    public abstract void SelectItem();

    public void DeselectItem()
    {
        itemBeingUsed = null;
    }

    public void OnSelect()
    {
        Debug.Log(gameObject.name + " selected.");
        if(itemBeingUsed == null)
            SelectItem();
    }
}
