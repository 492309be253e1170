/*
 * Runs the creature's feeding routine. The creature walks to the scene's FoodBowl, eats from it
 * while lowering hunger, cries when hungry with an empty bowl, and returns to idle once fed.
 * UpdateBehaviour chooses between walking, eating and waiting from the eating, waitingForFood and
 * moving flags. Arrival at the bowl reaches StartEating through Movement.OnTargetReach.
 * LateUpdateBehaviour eases the neck toward a target angle and bobs it between two eating angles.
 * Leaving waits in a coroutine for the neck to return to its base angle before ToIdleState resets
 * flags and starts an idle walk.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class EatState : IBehaviour
{
    private readonly CreatureBehaviour behaviour;

    private HungerController hungerController;
    private FoodBowl foodBowl;

    private bool eating = false;
    private bool waitingForFood = false;
    private bool moving = false;

    private bool rotatingNeck = false;
    private float targetNeckAngle = 0;
    private float baseNeckAngle;
    private Transform neckTransform;
    private Quaternion targetNeckRotation;
    private Quaternion lastFrameRotation;

    /// <summary>
    /// Units of hunger, and of bowl fill, removed per second of eating.
    /// </summary>
    private float hungerDecreasePerSecond = 10;
    /// <summary>
    /// Neck z angles while eating. The constructor converts them to 0-360 so they compare with
    /// eulerAngles, which Unity reports in that range: -60 becomes 300 and -75 becomes 285.
    /// </summary>
    private float eatingMinAngle = -60f;
    private float eatingMaxAngle = -75f;

    private bool exiting = false;

    private float cryTimer;
    public float timeToCry = 5;


    // Cnstructor
    public EatState(CreatureBehaviour creatureBehaviour)
    {
        behaviour = creatureBehaviour;

        hungerController = behaviour.GetComponent<HungerController>();
        // The bowl is looked up once, at construction, so a bowl created later is not seen.
        foodBowl = Object.FindObjectOfType<FoodBowl>();

        neckTransform = behaviour.neckTransform;
        baseNeckAngle = neckTransform.localRotation.eulerAngles.z;
        targetNeckAngle = baseNeckAngle;

        eatingMinAngle = eatingMinAngle < 0 ? eatingMinAngle + 360 : eatingMinAngle;
        eatingMaxAngle = eatingMaxAngle < 0 ? eatingMaxAngle + 360 : eatingMaxAngle;

        // Starting at 60% of timeToCry means the first hungry wait cries after 2 s instead of 5
        // with the defaults.
        cryTimer = timeToCry * 0.6f;
    }

    public void UpdateBehaviour()
    {
        if (eating && !waitingForFood)
        {
            // Enough food
            if(foodBowl.ConsumeFood(hungerDecreasePerSecond * Time.deltaTime))
            {
                // Hunger drops only by what the bowl actually gave this frame. With deltaTime 0.02
                // that is 0.2 units.
                hungerController.DecreaseHunger(hungerDecreasePerSecond * Time.deltaTime);
                behaviour.animator.SetBool("cry", false);
                Debug.Log("Estoy comiendo");
            }
            // Hungry, not enough food
            else if (!hungerController.IsSatisfied())
            {
                // The bowl is short and hunger is still at or above minSatisfiedHunger, so the
                // creature stops, faces the player and waits.
                StopEating();
                behaviour.movementController.RotateTowards(behaviour.playerTransform.position);
                waitingForFood = true;
                Debug.Log("Tengo hambre, no hay comida");
            }
            // Exit state menu
            else if (!exiting)
            {
                // The bowl is short but the creature is satisfied, so it leaves. The exiting flag
                // ensures the leave coroutine starts only once.
                exiting = true;
                StopEating();
                behaviour.StartCoroutine(WaitForNeckAngle(baseNeckAngle, ToIdleState));
                Debug.Log("Estoy comido XD");
            }
        }
        else if (waitingForFood)
        {
            // Eating resumes only when the bowl holds more than one second's worth, which is more
            // than 10 by default.
            if(foodBowl.fillValue > hungerDecreasePerSecond)
            {
                waitingForFood = false;
                behaviour.animator.SetBool("cry", false);
                Debug.Log("Hay comida y voy a empezar a comer, no lloro");
                StartEating();
            }

            CryForFood();
        }
        // If is not eating, and not moving, start moving
        else if (!moving)
        {
            // First frame in the state. The moving flag keeps StartEating from being subscribed
            // again on later frames.
            moving = true;
            Movement.OnTargetReach += StartEating;
        }
        // Move to food bowl
        else
        {
            behaviour.movementController.SetMoveTarget(foodBowl.transform.position);
        }


        // Sate is satisfied
        if (hungerController.currentHunger <= 0 && !exiting)
        {
            // Hunger reaching 0 ends the state even if the bowl still has food.
            exiting = true;
            StopEating();

            behaviour.StartCoroutine(WaitForNeckAngle(baseNeckAngle, ToIdleState));
        }
    }

    public void LateUpdateBehaviour()
    {
        if (rotatingNeck)
        {
            
            // Each frame slerps from the previous frame's rotation by 5×deltaTime, an easing that
            // slows near the target.
            neckTransform.localRotation = Quaternion.Slerp(lastFrameRotation, targetNeckRotation, Time.deltaTime * 5f);
            lastFrameRotation = neckTransform.localRotation;


            // if is bitting down, and at target angle, switch target angle
            if(targetNeckAngle != baseNeckAngle)
            {
                // Only the eating angles bob. Within 1 degree of one, the target swaps to the
                // other, repeating the dip until RotateNeck(baseNeckAngle) is called.
                if(Mathf.Abs(targetNeckAngle - neckTransform.localRotation.eulerAngles.z) <= 1)
                {
                    RotateNeck(targetNeckAngle == eatingMaxAngle ? eatingMinAngle : eatingMaxAngle);
                }
            }
        }
    }

    private void CryForFood()
    {
        cryTimer += Time.deltaTime;
        // Past timeToCry, a cry is requested every frame, and PlaySound ignores it while a clip
        // still plays on myAudioSource.
        if (cryTimer >= timeToCry)
        {
            behaviour.creatureSounds.PlaySound(behaviour.creatureSounds.myAudioSource, behaviour.creatureSounds.cryClips);
            behaviour.animator.SetBool("cry", true);
            Debug.Log("Estoy llorando porque tengo hambre cabron");
        }
    }

    public void OnTriggerEnter(Collider other)
    {

    }

    /// <summary>
    /// Unsubscribes itself so a later arrival elsewhere does not restart eating. The creature moves
    /// to the ignore-raycast layer while eating. The looping eat sound starts with its pitch varied
    /// by up to 0.75 per clip.
    /// </summary>
    private void StartEating()
    {
        behaviour.animator.SetBool("Eat", true);
        Debug.Log("Voy a comer :D");

        Movement.OnTargetReach -= StartEating;

        eating = true;

        GameObjectUtils.ChangeLayer(behaviour.transform, GameObjectUtils.LAYER_IGNORE_RAYCAST);

        behaviour.movementController.RotateTowards(foodBowl.transform.position);

        RotateNeck(eatingMaxAngle);

        behaviour.creatureSounds.PlaySound(behaviour.creatureSounds.eatAudioSource, behaviour.creatureSounds.eatingClip);
        behaviour.creatureSounds.ChangePitchRepeating(behaviour.creatureSounds.eatAudioSource, 0.75f);
    }

    /// <summary>
    /// The fade takes 0.5 s, but the pitch is reset at once while the fade is still running.
    /// </summary>
    private void StopEating()
    {
        behaviour.animator.SetBool("Eat", false);
        eating = false;

        RotateNeck(baseNeckAngle);

        behaviour.creatureSounds.FadeOutSound(behaviour.creatureSounds.eatAudioSource, 0.5f);
        behaviour.creatureSounds.ResetPitch(behaviour.creatureSounds.eatAudioSource); 
    }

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
    delegate void AfterNeckAction();
    /// <summary>
    /// Polls each frame until the neck's z angle is within 1 degree of targetAngle, then invokes
    /// the action.
    /// </summary>
    private IEnumerator WaitForNeckAngle(float targetAngle, AfterNeckAction afterAction)
    {
        while (Mathf.Abs(targetAngle - neckTransform.localRotation.eulerAngles.z) > 1)
        {
            yield return null;
        }
        
        afterAction.Invoke();
    }

    /// <summary>
    /// Drops the arrival subscription if the creature was still heading to the bowl, restores the
    /// default layer and sends it on an idle walk.
    /// </summary>
    public void ToIdleState()
    {
        if (moving)
        {
            Movement.OnTargetReach -= StartEating;
            moving = false;
        }

        eating = false;
        exiting = false;
        GameObjectUtils.ChangeLayer(behaviour.transform, GameObjectUtils.LAYER_DEFAULT);
        behaviour.currentBehaviour = behaviour.idleState;
        behaviour.idleState.Move();
        // Reset so the next hungry wait cries after the full timeToCry.
        cryTimer = 0;
    }
    public void ToAttentionState() { }
    public void ToEatState() { }
    public void ToSleepState() { }
    public void ToFetchState() { }
}
