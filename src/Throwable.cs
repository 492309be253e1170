/*
 * Picking records the item as the shared item in use. ThrowItem launches an item only if it is
 * that one, then clears the selection.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public abstract class Throwable : InteractiveItem
{
    private float throwAngle = 30f;

    public override void SelectItem()
    {
        PickItem(this);
    }

    public void PickItem(Throwable item)
    {
        itemBeingUsed = item;
    }

    public void ThrowItem(Throwable item, Vector3 targetPos)
    {
        if(item.Equals(itemBeingUsed))
        {
            item.GetComponent<Rigidbody>().velocity = BallisticVel(targetPos, item.transform.position, throwAngle);
            DeselectItem();
        }
    }

    private Vector3 BallisticVel(Vector3 targetPos, Vector3 currentPos, float angle)
    {
        // Direction and distance are measured from the item's position.
        var dir = targetPos - currentPos;
        var h = dir.y;
        dir.y = 0;
        var dist = dir.magnitude;
        var a = angle * Mathf.Deg2Rad;
        dir.y = dist * Mathf.Tan(a);
        dist += h / Mathf.Tan(a);

        // From the range equation R = v² sin(2a) / g, a level target 10 m away at 30° needs about
        // 10.64 m/s with g = 9.81.
        var vel = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin(2 * a));
        return vel * dir.normalized;
    }
}
