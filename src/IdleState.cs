/*
 * Gives the creature idle activity. Every 5 to 10 seconds it rolls a random number and sits,
 * yawns, crouches, jumps from a crouch, or walks to a random NavMesh point. The sitting, yawning
 * and crouching flags mirror animator parameters, so each pose is set once and cleared by
 * ClearState before walking. Moving to attention, eat or fetch resets the cooldown, clears poses
 * and stops movement before assigning the new state.
 */
using UnityEngine;
using UnityEngine.AI;

public class IdleState : IBehaviour
{
    private readonly CreatureBehaviour behaviour;

    private float idleTimer = 0;
    private float idleMoveTime = 5;

    private float walkRadius = 2;

    private bool sitting = false;
    private bool yawning = false;
    private bool crouching = false;

    private float minIdleMoveTime = 5f;
    private float maxIdleMoveTime = 10f;

    private float minWalkRadius = 2f;
    private float maxWalkRadius = 6f;

    /// <summary>
    /// The chances stack in the roll: below 0.2 sit, below 0.35 yawn, below 0.45 crouch or jump,
    /// otherwise move.
    /// </summary>
    private float sitChance = 0.2f;
    private float yawnChance = 0.15f;
    private float crouchChance = 0.1f;

    // Cnstructor
    public IdleState(CreatureBehaviour creatureBehaviour)
    {
        behaviour = creatureBehaviour;

        ResetIdleCooldown();
    }

    // Methods
    public void UpdateBehaviour()
    {
        idleTimer += Time.deltaTime;
        if (idleTimer >= idleMoveTime)
        {
            // A roll of 0.1 while crouching fails the sit test and yawns, since 0.1 is below 0.35.
            // A roll of 0.4 while sitting skips the crouch branch and moves.
            float random = Random.Range(0f, 1f);

            // Sit probability
            if(random < sitChance && !crouching)
            {
                Sit();
            }
            // Yawn probability
            else if(random < yawnChance + sitChance)
            {
                Yawn();
            }
            // Crouch probability
            else if(random < yawnChance + sitChance + crouchChance 
                && !sitting && !yawning)
            {
                // First crouch
                if (!crouching) 
                { 
                    Crouch(); 
                }
                // Jump if crouch
                else
                {
                    Jump();
                }
            }
            else
            {
                Move();
            }
            
            ResetIdleCooldown();
        }
    }

    public void LateUpdateBehaviour()
    {
        
    }

    private void Sit()
    {
        Debug.Log("Sit");
        if (!sitting)
        {
            behaviour.movementController.Stop();
            behaviour.animator.SetBool("Sit", true);
            sitting = true;
        }
    }

    private void Yawn()
    {
        Debug.Log("Yawn");
        if (!yawning)
        {
            behaviour.movementController.Stop();
            behaviour.animator.SetBool("Tired", true);
            behaviour.animator.SetBool("Blink", false);
            yawning = true;
        }

        // The trigger fires on every call, even when the creature is already yawning.
        behaviour.animator.SetTrigger("Yawn");
    }

    private void Crouch()
    {
        Debug.Log("Crouch");
        if (!crouching)
        {
            behaviour.movementController.Stop();
            behaviour.animator.SetBool("Crouch", true);
            crouching = true;
        }
    }

    private void Jump()
    {
        Debug.Log("Jump");
        if (crouching)
        {
            if (yawning)
            {
                behaviour.animator.SetBool("Tired", false);
                behaviour.animator.SetBool("Blink", true);
                yawning = false;
            }

            behaviour.animator.SetTrigger("Jump");
            behaviour.animator.SetBool("Crouch", false);
            crouching = false;
        }
        else
        {
            Crouch();
        }
    }

    /// <summary>
    /// Public so EatState can send the creature walking right after handing control back.
    /// </summary>
    public void Move()
    {
        Debug.Log("Move");
        ClearState();

        behaviour.movementController.SetMoveTarget(SelectRandomPosition());
    }

    private void ResetIdleCooldown()
    {
        idleTimer = 0;
        // A new wait and walk radius are drawn after every action.
        idleMoveTime = Random.Range(minIdleMoveTime, maxIdleMoveTime);
        walkRadius = Random.Range(minWalkRadius, maxWalkRadius);
    }

    private void ClearState()
    {
        if (sitting)
        {
            behaviour.animator.SetBool("Sit", false);
            sitting = false;
        }
        if (yawning)
        {
            behaviour.animator.SetBool("Tired", false);
            behaviour.animator.SetBool("Blink", true);
            yawning = false;
        }
        if (crouching)
        {
            behaviour.animator.SetBool("Crouch", false);
            crouching = false;
        }

    }

    public void OnTriggerEnter(Collider other)
    {
        
    }

    // State menu
    public void ToIdleState() { }
    public void ToAttentionState()
    {
        ResetIdleCooldown();
        ClearState();

        behaviour.movementController.Stop();
        behaviour.currentBehaviour = behaviour.attentionState;
    }
    public void ToEatState()
    {
        ResetIdleCooldown();
        ClearState();

        behaviour.movementController.Stop();
        behaviour.currentBehaviour = behaviour.eatState;
    }
    public void ToSleepState() { }

    public void ToFetchState()
    {
        if (!sitting || !yawning)
        {
            ResetIdleCooldown();
            ClearState();

            behaviour.movementController.Stop();
            behaviour.currentBehaviour = behaviour.fetchState;
        }
    }
    
    // Pick a random point for next move
    private Vector3 SelectRandomPosition()
    {
        NavMeshHit hit;
        Vector3 position;
        // Samples random points in a sphere of walkRadius around the creature until
        // NavMesh.SamplePosition finds a NavMesh point within walkRadius. There is no attempt
        // limit, so it repeats until one is found.
        do
        {
            position = Random.insideUnitSphere * walkRadius;
            position += behaviour.transform.position;
        }
        while (!NavMesh.SamplePosition(position, out hit, walkRadius, NavMesh.AllAreas));
        
        return hit.position;
    }
}
