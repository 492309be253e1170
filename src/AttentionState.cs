using UnityEngine;

/// <summary>
/// Faces the player while current; a further call walks it to a short way in front of the player.
/// </summary>
public class AttentionState : IBehaviour
{
    private readonly CreatureBehaviour behaviour;

    private float distanceToPlayer = 1.5f;

    public AttentionState(CreatureBehaviour creatureBehaviour)
    {
        behaviour = creatureBehaviour;
    }

    public void UpdateBehaviour()
    {
        behaviour.movementController.RotateTowards(behaviour.playerTransform.position);
    }

    public void LateUpdateBehaviour() { }
    public void OnTriggerEnter(Collider other) { }

    public void MoveToPlayer()
    {
        Vector3 direction = (behaviour.playerTransform.position - behaviour.transform.position);
        direction.Normalize();

        behaviour.movementController.SetMoveTarget(behaviour.playerTransform.position - distanceToPlayer * direction);
    }

    // State changes
    public void ToIdleState()
    {
        behaviour.currentBehaviour = behaviour.idleState;
    }
    public void ToEatState()
    {
        behaviour.movementController.Stop();
        behaviour.currentBehaviour = behaviour.eatState;
    }
    public void ToFetchState()
    {
        behaviour.movementController.Stop();
        behaviour.currentBehaviour = behaviour.fetchState;
    }
    public void ToSleepState() { }
    public void ToAttentionState() { }
}
