/*
 * Base for purchasable items with a price; Start forwards to each subclass's StartItem.
 */
using UnityEngine;

public abstract class ShopItem : MonoBehaviour
{
    public int price = 1;

    void Start()
    {
        StartItem();
    }

    protected abstract void StartItem();

}
