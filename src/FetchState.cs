/*
 * Runs a fetch round for a thrown toy. The creature chases the toy and dips its neck to pick it up
 * once it rests. It then carries the toy to a point short of the player, drops it and switches to
 * attention. Movement.OnTargetReach fires StopChasingToy and later OnReachPlayer. WaitForNeckAngle
 * coroutines chain StartPicking to EndPicking to BringToPlayer. The flags chasingToy, toyTaken and
 * bringingToPlayer record progress. ResetToDefault unwinds them, with subscriptions and the neck
 * coroutine, before switching to idle, attention or eat.
 */
using System.Collections;
using UnityEngine;

public class FetchState : IBehaviour
{
    private readonly CreatureBehaviour behaviour;

    private Vector3 playerPosition;
    private GameObject targetToy;
    private PickableObject toyPickable;

    private bool chasingToy = false;
    private bool toyTaken = false;
    private bool bringingToPlayer = false;

    private bool rotatingNeck = false;
    private float targetNeckAngle = 0;
    private float baseNeckAngle;
    private Transform neckTransform;
    private Quaternion targetNeckRotation;
    private Quaternion lastFrameRotation;
    private Coroutine neckCoroutine;

    private float unreachableTimer = 0;
    public float distanceToLeaveToy = 2.75f;
    private float pickingMaxAngle = -75f;
    private float timeToIgnoreToy = 3.5f;

    // Constructor
    public FetchState(CreatureBehaviour creatureBehaviour)
    {
        // The player position is read from the main camera once, at construction, so
        // GetPlayerClosePosition never sees later player movement.
        playerPosition = Camera.main.transform.position;

        behaviour = creatureBehaviour;

        neckTransform = behaviour.neckTransform;
        baseNeckAngle = neckTransform.localRotation.eulerAngles.z;
        targetNeckAngle = baseNeckAngle;

        // Converted so it compares with eulerAngles.z: -75 becomes 285.
        pickingMaxAngle = pickingMaxAngle < 0 ? pickingMaxAngle + 360 : pickingMaxAngle;
    }

    public void UpdateBehaviour()
    {
        // Move to toy
        if(targetToy != null)
        {
            // While chasing, the state follows the toy only if a path exists and nobody holds it,
            // re-targeting each frame so a rolling toy is followed. Otherwise the creature stops,
            // faces the toy and gives up after 3.5 s of continuous failure.
            if (chasingToy)
            {
                if (IsReachable(behaviour.transform.position, targetToy.transform.position) && !toyPickable.picked)
                {
                    behaviour.movementController.SetMoveTarget(targetToy.transform.position);
                    unreachableTimer = 0;
                }
                else
                {
                    behaviour.movementController.Stop();
                    behaviour.movementController.RotateTowards(targetToy.transform.position);

                    // Back to idle if cant reach
                    unreachableTimer += Time.deltaTime;
                    if (unreachableTimer >= timeToIgnoreToy)
                    {
                        ToIdleState();
                    }
                }
            }
        }

        // Exit the behaviour error
        else
        {
            Debug.LogWarning("No target toy");
            ToIdleState();
        }
    }
    public void LateUpdateBehaviour()
    {
        if (rotatingNeck)
        {

            neckTransform.localRotation = Quaternion.Slerp(lastFrameRotation, targetNeckRotation, Time.deltaTime * 5f);
            lastFrameRotation = neckTransform.localRotation;
        }
    }

    /// <summary>
    /// Any neck motion returns to base. A toy already carried is dropped before the new one is
    /// chased.
    /// </summary>
    public void SetTargetToy(GameObject toy)
    {
        behaviour.animator.SetBool("Pelota", false);
        // A dip still running for the previous toy must not end for this one.
        if (neckCoroutine != null) behaviour.StopCoroutine(neckCoroutine);
        RotateNeck(baseNeckAngle);

        if (toyTaken)
        {
            DropToy();
        }

        targetToy = toy;
        toyPickable = targetToy.GetComponent<PickableObject>();

        StartChasingToy();
    }

    private void StartChasingToy()
    {
        // to move to the toy, use movement controller
        chasingToy = true;
        unreachableTimer = 0;

        // A toy thrown again while chasing keeps a single handler.
        Movement.OnTargetReach -= StopChasingToy;
        Movement.OnTargetReach += StopChasingToy;
    }

    private void StopChasingToy()
    {
        // If toy is free and not in move
        if (toyPickable.pickable)
        {
            // Arrival counts only when the toy is pickable and nearly still, at a speed of at most
            // 0.15. Otherwise the handler stays subscribed and a later arrival can succeed.
            if (targetToy.GetComponent<Rigidbody>().velocity.magnitude <= 0.15f)
            {
                chasingToy = false;
                Movement.OnTargetReach -= StopChasingToy;

                StartPicking();
            }
        }
    }

    private void StartPicking()
    {
        if (toyPickable.pickable)
        {
            // Start picking animation
            behaviour.animator.SetBool("Pelota", true);

            behaviour.movementController.RotateTowards(targetToy.transform.position);

            RotateNeck(pickingMaxAngle);

            // The kept handle lets SetTargetToy and ResetToDefault cancel this chain.
            neckCoroutine = behaviour.StartCoroutine(WaitForNeckAngle(pickingMaxAngle, EndPicking));
        }
    }

    /// <summary>
    /// The neck rises either way. If the toy stopped being pickable during the dip, the creature
    /// goes to attention once the neck is back.
    /// </summary>
    private void EndPicking()
    {
        RotateNeck(baseNeckAngle);
        if (toyPickable.pickable)
        {
            TakeToy();

            neckCoroutine = behaviour.StartCoroutine(WaitForNeckAngle(baseNeckAngle, BringToPlayer));
        }
        else
        {
            behaviour.animator.SetBool("Pelota", false);
            neckCoroutine = behaviour.StartCoroutine(WaitForNeckAngle(baseNeckAngle, ToAttentionState));
        }

    }

    // Neck rotation
    private void RotateNeck(float targetAngle)
    {
        targetNeckAngle = targetAngle;

        lastFrameRotation = neckTransform.localRotation;
        targetNeckRotation = Quaternion.Euler(
            neckTransform.localRotation.eulerAngles.x,
            neckTransform.localRotation.eulerAngles.y,
            targetAngle
        );

        rotatingNeck = true;
    }
    /// <summary>
    /// Clears rotatingNeck once within 1 degree, so LateUpdateBehaviour stops driving the neck
    /// until the next RotateNeck.
    /// </summary>
    private IEnumerator WaitForNeckAngle(float targetAngle, AfterNeckAction afterAction)
    {
        while (Mathf.Abs(targetAngle - neckTransform.localRotation.eulerAngles.z) > 1)
        {
            yield return null;
        }
        rotatingNeck = false;
        afterAction.Invoke();
    }

    // Toy functions
    private void TakeToy()
    {
        toyPickable.PickItem(behaviour.mouthTransform, false);
        toyTaken = true;
    }


    /// <summary>
    /// A held toy is released and the play sound is tried 0.6 s later. In every case the carry
    /// subscription is removed and the target cleared.
    /// </summary>
    private void DropToy()
    {
        if (toyTaken)
        {
            toyPickable.DropItem(false);
            toyTaken = false;

            behaviour.StartCoroutine(WaitForAction(0.6f, PlayPlaySound));
        }

        StopBringingToPlayer();
        targetToy = null;

        behaviour.animator.SetBool("Pelota", false);
    }

    public void BringToPlayer()
    {
        if (toyTaken)
        {
            // Move to player   
            behaviour.movementController.SetMoveTarget(GetPlayerClosePosition());
            bringingToPlayer = true;

            Movement.OnTargetReach += OnReachPlayer;
        }
    }
    private void StopBringingToPlayer()
    {
        if (bringingToPlayer)
        {
            bringingToPlayer = false;
            Movement.OnTargetReach -= OnReachPlayer;
        }
    }

    private void OnReachPlayer()
    {
        DropToy();
        ToAttentionState();
        Movement.OnTargetReach -= OnReachPlayer;
    }

    // Smooth position reaching
    private Vector3 GetPlayerClosePosition()
    {
        // Set a little more away
        Vector3 direction = (playerPosition - behaviour.transform.position);
        direction.Normalize();

        // Player at (0,0,0) and creature at (10,0,0) give a direction of (-1,0,0), so the target
        // is (2.75,0,0), on the creature's side of the player.
        return playerPosition - distanceToLeaveToy * direction;
    }

    private IEnumerator WaitForAction(float waitTime, AfterNeckAction afterAction)
    {
        yield return new WaitForSeconds(waitTime);
        afterAction.Invoke();
    }

    private void PlayPlaySound()
    {
        // Random.value lies in [0,1], so about 60% of drops play a sound.
        if(Random.value < 0.6f)
        {
            behaviour.creatureSounds.PlaySound(behaviour.creatureSounds.playAudioSource, behaviour.creatureSounds.playClips);
        }
    }

    public void OnTriggerEnter(Collider other) { }

    private bool IsReachable(Vector3 sourcePos, Vector3 targetPos)
    {
        return behaviour.movementController.IsReachable(sourcePos, targetPos);
    }

    // State changes
    private void ResetToDefault()
    {
        // DropToy comes last because it reads toyPickable and targetToy and then clears the
        // target.
        unreachableTimer = 0;
        if (neckCoroutine != null) behaviour.StopCoroutine(neckCoroutine);

        if(chasingToy)
        {
            chasingToy = false;
            Movement.OnTargetReach -= StopChasingToy;
        }

        DropToy();
    }

    public void ToIdleState()
    {
        ResetToDefault();

        behaviour.currentBehaviour = behaviour.idleState;
    }

    public void ToAttentionState()
    {
        ResetToDefault();

        behaviour.currentBehaviour = behaviour.attentionState;
    }

    public void ToEatState()
    {
        ResetToDefault();

        behaviour.currentBehaviour = behaviour.eatState;
    }

    public void ToSleepState() { }
    public void ToFetchState() { }

    /// <summary>
    /// Shared callback type for the neck and delay coroutines.
    /// </summary>
    delegate void AfterNeckAction();
}
