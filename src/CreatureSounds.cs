/*
 * Owns the creature's four audio channels, with helpers to play, stop, fade and vary pitch on
 * them. Start adds one AudioSource per channel, each paired with an ONSPAudioSource, and applies
 * the shared volume and pitch. The sources are null until Start has run, so no sound can be played
 * before then. The play helpers do not interrupt a source that is already playing. Fading and
 * repeating pitch changes run as coroutines on this component.
 */
using System.Collections;
using UnityEngine;

public class CreatureSounds : MonoBehaviour
{
    public AudioClip[] cryClips;
    public AudioClip[] growlClips;
    public AudioClip[] callClips;
    public AudioClip[] comeClips;
    public AudioClip[] playClips;
    public AudioClip eatingClip;

    [HideInInspector]
    public AudioSource myAudioSource;
    [HideInInspector]
    public AudioSource eatAudioSource;
    [HideInInspector]
    public AudioSource playAudioSource;
    [HideInInspector]
    public AudioSource inputAudioSource;
    /// <summary>
    /// Filled with the inspector volume and pitch in Start, and used to restore a source after a
    /// fade or pitch change.
    /// </summary>
    private float originalVolume = 0;
    private float originalPitch = 0;
    [Range(0, 1)]
    public float volume = 1;
    [Range(-3, 3)]
    public float pitch = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Main audio source
        myAudioSource = gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<ONSPAudioSource>().SetAudioSource(myAudioSource);

        // Eating audio source
        eatAudioSource = gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<ONSPAudioSource>().SetAudioSource(eatAudioSource);

        // Play audiosource
        playAudioSource = gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<ONSPAudioSource>().SetAudioSource(playAudioSource);

        // Input AudioSource
        inputAudioSource = gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<ONSPAudioSource>().SetAudioSource(inputAudioSource);

        // Set values
        inputAudioSource.volume = playAudioSource.volume = eatAudioSource.volume = myAudioSource.volume = volume;
        inputAudioSource.pitch = playAudioSource.pitch = eatAudioSource.pitch = myAudioSource.pitch = pitch;
        inputAudioSource.loop = playAudioSource.loop = myAudioSource.loop = false;
        // Only the eating channel loops, so it keeps sounding until StopSound or FadeOutSound ends
        // it.
        eatAudioSource.loop = true;

        originalVolume = volume;
        originalPitch = pitch;
    }

    /// <summary>
    /// A request made while the source is busy is dropped, not queued, and the current clip keeps
    /// playing.
    /// </summary>
    public void PlaySound(AudioSource audioSource, AudioClip clip)
    {
        if (!audioSource.isPlaying)
        {
            audioSource.clip = clip;
            audioSource.Play();
        }
    }

    /// <summary>
    /// Same no-interrupt rule, with the clip drawn at random from the array, which must not be
    /// empty because GetRandomSound indexes into it.
    /// </summary>
    public void PlaySound(AudioSource audioSource, AudioClip[] clipList)
    {
        if (!audioSource.isPlaying)
        {
            audioSource.clip = GetRandomSound(clipList);
            audioSource.Play();
        }
    }

    public void StopSound(AudioSource audioSource)
    {
        audioSource.Stop();
    }

    public void FadeOutSound(AudioSource audioSource, float time)
    {
        StartCoroutine(FadeSound(audioSource, time, 0, true));
    }

    /// <summary>
    /// Lerps from the starting volume toward targetVolume over time seconds, with t clamped at 1.
    /// With time 0.5 and a starting volume of 1, volume is 0.5 after 0.25 s. The loop ends once
    /// volume reaches 0, which FadeOutSound's target of 0 gives. Stopping then restores
    /// originalVolume so the next play is audible.
    /// </summary>
    private IEnumerator FadeSound(AudioSource audioSource, float time, float targetVolume, bool stopOnFinish)
    {
        float initialVolume = audioSource.volume;

        float timer = 0;
        while (audioSource.volume > 0)
        {
            timer += Time.deltaTime;
            audioSource.volume = Mathf.Lerp(initialVolume, targetVolume, timer / time);

            yield return null;
        }

        if (stopOnFinish)
        {
            audioSource.Stop();
            audioSource.volume = originalVolume;
        }
    }



    public AudioClip GetSound(AudioClip[] clipList, int index)
    {
        return clipList[index];
    }

    public AudioClip GetRandomSound(AudioClip[] clipList)
    {
        // The int overload of Random.Range excludes the upper bound, so the index runs from 0 to
        // Length-1.
        return clipList[Random.Range(0, clipList.Length)];
    }

    public void ChangePitch(AudioSource audioSource, float newPitch)
    {
        audioSource.pitch = newPitch;
    }
    public void ChangePitch(AudioSource audioSource)
    {
        // Moves the pitch up to half a unit either way from its current value, so repeated calls
        // drift instead of staying near the original.
        audioSource.pitch = Random.Range(audioSource.pitch - 0.5f, audioSource.pitch + 0.5f);
    }
    public void ChangePitchRepeating(AudioSource audioSource, float maxDiff)
    {
        StartCoroutine(LoopChange(audioSource, maxDiff));
    }

    /// <summary>
    /// While the source plays, picks a new pitch within maxDiff of the current one once per clip
    /// length. For a 2 s clip and maxDiff 0.75, pitch moves by at most 0.75 every 2 s. A clip must
    /// be assigned, since its length is read.
    /// </summary>
    private IEnumerator LoopChange(AudioSource audioSource, float maxDiff)
    {
        while (audioSource.isPlaying)
        {
            Debug.Log("Changing Pitch");
            audioSource.pitch = Random.Range(audioSource.pitch - maxDiff, audioSource.pitch + maxDiff);

            yield return new WaitForSeconds(audioSource.clip.length);
        }
    }

    /// <summary>
    /// Returns the pitch to the value recorded in Start.
    /// </summary>
    public void ResetPitch(AudioSource audioSource)
    {
        audioSource.pitch = originalPitch;
    }
}
