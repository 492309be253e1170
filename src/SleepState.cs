/*
 * Sleep state that does nothing each frame and leaves only for idle or attention. Its other
 * transition methods are empty.
 */
using UnityEngine;

public class SleepState : IBehaviour
{
    private readonly CreatureBehaviour behaviour;

    public SleepState(CreatureBehaviour creatureBehaviour)
    {
        behaviour = creatureBehaviour;
    }

    public void UpdateBehaviour() { }
    public void LateUpdateBehaviour() { }
    public void OnTriggerEnter(Collider other) { }

    // State changes
    public void ToIdleState()
    {
        behaviour.currentBehaviour = behaviour.idleState;
    }
    public void ToAttentionState()
    {
        behaviour.currentBehaviour = behaviour.attentionState;
    }
    public void ToEatState() { }
    public void ToSleepState() { }
    public void ToFetchState() { }
}
