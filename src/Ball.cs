/*
 * Plays the attached AudioSource on every collision, except a collision with an object tagged
 * Creature while the sibling PickableObject's pickable flag is set; both components are cached in
 * Awake.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(PickableObject))]
public class Ball : MonoBehaviour
{
    private AudioSource bounceBallSound;
    private PickableObject myPickable;

    private void Awake()
    {
        bounceBallSound = GetComponent<AudioSource>();
        myPickable = GetComponent<PickableObject>();
    }
	
    private void OnCollisionEnter(Collision coll)
    {
        if(coll.gameObject.CompareTag("Creature") && myPickable.pickable)
            return;
        
        bounceBallSound.Play();
    }
}
