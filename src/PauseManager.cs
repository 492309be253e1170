/*
 * Pauses the background music and sets time scale to zero when focus is lost, the app pauses, or
 * the headset reports no user; only regaining focus or unpausing restores them.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public AudioSource backgroundMusic;

    void Update ()
    {
        if (pauseOnce == false)
        {
            if (!OVRPlugin.userPresent || !OVRManager.instance.isUserPresent)
            {
                OnApplicationPause (true);
            }
        }
    }
    
    void OnApplicationFocus( bool hasFocus )
    {
            OnApplicationPause( !hasFocus );
    }
 
    /// <summary>
    /// Set by the first pause so the per-frame user-absent check doesn't pause again every frame.
    /// </summary>
    bool pauseOnce = false;
    
    void OnApplicationPause(bool pause)
    {
        if (pause && pauseOnce == false)
        {
            backgroundMusic.Pause();
            Time.timeScale = 0f;
            pauseOnce = true;
        }
        else if (!pause)
        {
            backgroundMusic.UnPause();
            Time.timeScale = 1f;
            pauseOnce = false;
        }
    }

}
