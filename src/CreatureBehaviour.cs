/*
 * Drives a creature through state objects that implement IBehaviour, all created in Awake and kept
 * as fields. Update, LateUpdate and OnTriggerEnter are forwarded to whichever state is in
 * currentBehaviour. The states switch among themselves by assigning currentBehaviour. Start makes
 * idle current, so no state runs before then. Thrown items and clicks reaching SelectCreature are
 * the outside inputs that ask the current state to change.
 */
using UnityEngine;

[RequireComponent(typeof(CreatureSounds))]
public class CreatureBehaviour : MonoBehaviour
{
    public Transform playerTransform;
    public Animator animator;
    public Movement movementController;

    // Behaviours
    [HideInInspector]
    public IBehaviour currentBehaviour;

    [HideInInspector]
    public IdleState idleState;
    [HideInInspector]
    public AttentionState attentionState;
    [HideInInspector]
    public EatState eatState;
    [HideInInspector]
    public SleepState sleepState;
    [HideInInspector]
    public FetchState fetchState;

    public Transform mouthTransform;
    public Transform neckTransform;

    [HideInInspector]
    public CreatureSounds creatureSounds;

    /// <summary>
    /// States are constructed before creatureSounds is assigned, so their constructors can read
    /// neckTransform and sibling components but not creatureSounds.
    /// </summary>
    private void Awake()
    {
        idleState = new IdleState(this);
        attentionState = new AttentionState(this);
        eatState = new EatState(this);
        sleepState = new SleepState(this);
        fetchState = new FetchState(this);

        creatureSounds = GetComponent<CreatureSounds>();
    }

    private void Start()
    {
        currentBehaviour = idleState;
    }

    private void OnEnable()
    {
        PlayerPickableController.OnItemThrown += CatchThrownItem;
    }

    private void OnDisable()
    {
        PlayerPickableController.OnItemThrown -= CatchThrownItem;
    }

    // Update is called once per frame
    private void Update()
    {
        currentBehaviour.UpdateBehaviour();
    }

    private void LateUpdate()
    {
        currentBehaviour.LateUpdateBehaviour();
    }

    /// <summary>
    /// Only a state whose ToFetchState actually switches leaves currentBehaviour equal to
    /// fetchState. If the creature is already fetching, the check still passes and the new item
    /// replaces the old target.
    /// </summary>
    private void CatchThrownItem(GameObject item)
    {
        currentBehaviour.ToFetchState();
        if(currentBehaviour == fetchState)
        {
            fetchState.SetTargetToy(item);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The state reacts first. The growl and angry trigger then run in any state when a
        // Toy-tagged collider whose PickableObject is not pickable enters.
        currentBehaviour.OnTriggerEnter(other);
        // Is toy is out of Fetch State
        if (other.CompareTag("Toy") && !other.GetComponent<PickableObject>().pickable)
        {
            creatureSounds.PlaySound(creatureSounds.myAudioSource, creatureSounds.growlClips);
            animator.SetTrigger("angry");
        }
    }

    // Methods
    public void SetBehaviour(IBehaviour target)
    {
        currentBehaviour = target;
    }

    /// <summary>
    /// Returns true when the click changed something. Idle moves to attention with a call sound,
    /// and attention brings the creature to the player with a come sound. In any other state only a
    /// call sound plays and false is returned.
    /// </summary>
    public bool SelectCreature()
    {
        if(currentBehaviour == idleState)
        {
            creatureSounds.PlaySound(creatureSounds.inputAudioSource, creatureSounds.callClips);
            currentBehaviour.ToAttentionState();
            return true;
        }
        else if(currentBehaviour == attentionState)
        {
            creatureSounds.PlaySound(creatureSounds.inputAudioSource, creatureSounds.comeClips);
            attentionState.MoveToPlayer();
            return true;
        }
        creatureSounds.PlaySound(creatureSounds.inputAudioSource, creatureSounds.callClips);
        return false;
    }
}
