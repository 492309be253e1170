using UnityEngine;

[RequireComponent(typeof(Television))]
public class TelevisionSounds : MonoBehaviour
{
    private AudioSource powerButtonAudioSource;
    private AudioSource buttonAudioSource;
    private AudioSource channelSwitchAudioSource;

    [SerializeField]
    private AudioClip switchON;
    [SerializeField]
    private AudioClip switchOFF;
    [SerializeField]
    private AudioClip button;
    [SerializeField]
    private AudioClip channelSwitch;

    private Television myTV;

    private void Awake()
    {
        myTV = GetComponent<Television>();
    }

    // Use this for initialization
    void Start()
    {
        // Separate sources let the button click and the channel sound overlap.
        powerButtonAudioSource = gameObject.AddComponent<AudioSource>();
        powerButtonAudioSource.clip = myTV.IsTVOn() ? switchOFF : switchON;
        powerButtonAudioSource.loop = false;

        buttonAudioSource = gameObject.AddComponent<AudioSource>();
        buttonAudioSource.clip = button;
        buttonAudioSource.loop = false;

        channelSwitchAudioSource = gameObject.AddComponent<AudioSource>();
        channelSwitchAudioSource.clip = channelSwitch;
        channelSwitchAudioSource.loop = false;
    }

    public void PowerButton()
    {
        // The clip is picked from the TV state at call time, which is after Television has toggled
        // it, so a TV that is now on has just been switched on.
        powerButtonAudioSource.clip = myTV.IsTVOn() ? switchON : switchOFF;
        powerButtonAudioSource.Play();
    }

    public void SwitchChannel()
    {
        buttonAudioSource.Play();
        // The click always plays; the channel sound plays only while on.
        if (myTV.IsTVOn())
        {
            channelSwitchAudioSource.Play();
        }
    }
}
