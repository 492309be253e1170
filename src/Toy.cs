/*
 * A throwable item with a funValue and no setup of its own.
 */
using UnityEngine;

public class Toy : Throwable
{
    public int funValue = 1;

    protected override void StartItem()
    {
        
    }
}
