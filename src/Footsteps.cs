/*
 * At Start, adds an AudioSource to the creature, plus an ONSPAudioSource given that source, and
 * plays each footstep clip through it. The left and right variants also spawn stepDustEffect at
 * the matching foot, using the prefab's own rotation.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour
{
	public GameObject creature;
	public GameObject stepDustEffect;
	public Transform leftFoot;
	public Transform rightFoot;
	private AudioSource myAudioSource;

    [Range(0f, 1f)]
    public float volume = 1;

    [Range(-3f, 3f)]
    public float pitch = 1;

	void Start ()
	{
		myAudioSource = creature.AddComponent<AudioSource> ();
		creature.AddComponent<ONSPAudioSource>().SetAudioSource (myAudioSource);
        // volume and pitch are copied only here, so later changes to the fields have no effect.
        myAudioSource.volume = volume;
        myAudioSource.pitch = pitch;
	}

	public void Footstep(AudioClip clip)
	{	
		myAudioSource.clip = clip;
        myAudioSource.Play();
	}

	public void FootstepLeft(AudioClip clip)
	{
		Footstep (clip);
		Instantiate(stepDustEffect, leftFoot.position, stepDustEffect.transform.rotation);
	}

	public void FootstepRight(AudioClip clip)
	{
		Footstep (clip);
		Instantiate(stepDustEffect, rightFoot.position, stepDustEffect.transform.rotation);
	}
}
