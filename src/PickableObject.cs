/*
 * Lets a click pick up this object by parking it on a holder transform, with a shared controller
 * allowing one held item at a time. PickItem freezes physics and snaps the object to the holder,
 * and DropItem restores the old parent and physics. While held, the object and its children sit on
 * the ignore-raycast layer so they don't block rays. Ground contact toggles the pickable flag.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class PickableObject : MonoBehaviour {
	[SerializeField] private VRInteractiveItem m_InteractiveItem;
	[SerializeField] private VRInput           m_VRInput;                    

	[SerializeField] private Transform pop;

    public bool pickable = false;
	public Transform oldParentTransform;
	public bool picked = false;
	public Rigidbody m_rigidBody;

	private PlayerPickableController ppc;

	// -- AUDIO --
	AudioSource myAudioSource;
	public AudioClip playerPickSound;
	public AudioClip creaturePickSound;
	public AudioClip throwSound;
	[Range(0.0f,  1.0f)]  public float volume = 1;
	[Range(-3.0f, 3.0f)]  public float pitch  = 1;

	private void Start() {
		myAudioSource = gameObject.AddComponent<AudioSource>();
		gameObject.AddComponent<ONSPAudioSource>().SetAudioSource(myAudioSource);
		
		myAudioSource.volume = volume;
		myAudioSource.pitch = pitch;
	}

	private void OnEnable()
	{
		// Captured at enable time; DropItem always returns the object here, even if it was
		// reparented later.
		oldParentTransform = transform.parent;
		ppc = pop.GetComponent<PlayerPickableController> ();
		m_rigidBody = GetComponent<Rigidbody>();
		m_InteractiveItem.OnClick += HandleClick;                // Handle the UI for the select action.
	}


	private void OnDisable()
	{
		m_InteractiveItem.OnClick -= HandleClick;                // Handle the UI for the select action.
	}

    private void HandleClick()
    {

        if (picked == false)
        {
            PickIt();
        }
    }

	void PickIt()
	{
		// If the controller already holds something, the click does nothing.
		if (!ppc.isEmpty)
			return;

		ppc.isEmpty = false;
		// Marks the pick as in progress so the controller's global click handler can skip throwing
		// for that click.
		ppc.picking = true;
		ppc.itemPicked = this.gameObject;

		PickItem (pop);
	}

	public void PickItem(Transform picker, bool pickedByPlayer=true)
	{
		transform.parent = picker;
		// Kinematic with no gravity, so physics stops moving it while it follows the picker.
		m_rigidBody.isKinematic = true;
        m_rigidBody.useGravity = false;
		transform.localPosition = new Vector3 (0, 0, 0);
		transform.localRotation = Quaternion.Euler(0, 0, 0);
		picked = true;
        if (pickedByPlayer == true)
        {
            PlaySound(playerPickSound);
        }
        else
        {
            PlaySound(creaturePickSound);
        }

        GameObjectUtils.ChangeLayer (transform, GameObjectUtils.LAYER_IGNORE_RAYCAST);
	}

	public void DropItem(bool pickedByPlayer=true)
	{
		transform.parent = oldParentTransform;
		// Velocity is left as it was; the controller's throw sets it right after calling this.
		m_rigidBody.isKinematic = false;
		m_rigidBody.useGravity = true;
		picked = false;
        if(pickedByPlayer == true)
        {
            PlaySound(throwSound);
        }
		
		GameObjectUtils.ChangeLayer (transform, GameObjectUtils.LAYER_DEFAULT);
	}

	void PlaySound(AudioClip clip)
	{
		myAudioSource.clip = clip;
		myAudioSource.Play ();
	}

    void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.CompareTag("Ground"))
        {
            pickable = true;
        }
    }

    void OnCollisionExit(Collision coll)
    {
        if (coll.gameObject.CompareTag("Ground"))
        {
            pickable = false;
        }
    }
}
