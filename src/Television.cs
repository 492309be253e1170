/*
 * Controls a TV from three VRInteractiveItem buttons. Power toggles isTVOn and shows or hides the
 * screen object. The channel buttons step a wrapping channel index and fire the screen animator's
 * Forward or Backward trigger, but only while the TV is on. Each button also triggers the matching
 * TelevisionSounds handler.
 */
using UnityEngine;

public class Television : MonoBehaviour
{
    public Animator tvScreenAnimator;
    private TelevisionSounds tvSounds;

    [SerializeField]
    private VRStandardAssets.Utils.VRInteractiveItem channelDownButton;
    [SerializeField]
    private VRStandardAssets.Utils.VRInteractiveItem channelUpButton;
    [SerializeField]
    private VRStandardAssets.Utils.VRInteractiveItem powerButton;

    [SerializeField]
    private bool isTVOn;

    private int currentChannel;
    private readonly int DIRECTION_UP = 1;
    private readonly int DIRECTION_DOWN = -1;

    public int channels = 1;

    private void Awake()
    {
        // Awake runs before OnEnable, so tvSounds is set before its handlers are subscribed.
        tvSounds = GetComponent<TelevisionSounds>();
        tvScreenAnimator.gameObject.SetActive(isTVOn);
    }

    private void OnEnable()
    {
        // Each Television handler is added before its sound handler, and delegates run in
        // subscription order, so TelevisionSounds.PowerButton sees the already toggled state.
        channelUpButton.OnClick += ChannelUp;
        channelUpButton.OnClick += tvSounds.SwitchChannel;

        channelDownButton.OnClick += ChannelDown;
        channelDownButton.OnClick += tvSounds.SwitchChannel;

        powerButton.OnClick += PowerButton;
        powerButton.OnClick += tvSounds.PowerButton;
    }

    private void OnDisable()
    {
        channelUpButton.OnClick -= ChannelUp;
        channelUpButton.OnClick -= tvSounds.SwitchChannel;

        channelDownButton.OnClick -= ChannelDown;
        channelDownButton.OnClick -= tvSounds.SwitchChannel;

        powerButton.OnClick -= PowerButton;
        powerButton.OnClick -= tvSounds.PowerButton;
    }

    public void PowerButton()
    {
        if (!isTVOn)
            tvScreenAnimator.gameObject.SetActive(true);
        else
            tvScreenAnimator.gameObject.SetActive(false);
        
        isTVOn = !isTVOn;
    }

    private void ChannelUp()
    {
        if (IsTVOn())
        {
            ChangeChannel(DIRECTION_UP);
            tvScreenAnimator.SetTrigger("Forward");
        }
    }

    private void ChannelDown()
    {
        if (IsTVOn())
        {
            ChangeChannel(DIRECTION_DOWN);
            tvScreenAnimator.SetTrigger("Backward");
        }
    }

    private void ChangeChannel(int direction)
    {
        currentChannel += direction;

        // The index wraps both ways: with 3 channels, up from 2 gives 0 and down from 0 gives 2;
        // with 1 channel it stays 0.
        if (currentChannel < 0)
        {
            currentChannel = channels - 1;
        }
        else if(currentChannel >= channels)
        {
            currentChannel = 0;
        }

        SetChannel(currentChannel);
    }

    private void SetChannel(int channel)
    {
        Debug.Log("New channel: " + channel);
    }
    
    public bool IsTVOn()
    {
        return isTVOn;
    }
}
