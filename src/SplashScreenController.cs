/*
 * Runs two timers from Awake. The logo fades in over 1 second, holds until second 2, and fades out
 * by second 3. At 3.5 seconds, sceneToLoad is set to MainMenu and PlayZone loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreenController : MonoBehaviour
{
    public Image logo;

    private void Awake()
    {
        StartCoroutine(LogoFade(1));
        StartCoroutine(LoadMainMenu(3.5f));
    }

    IEnumerator LogoFade(float time)
    {
        logo.CrossFadeAlpha(0, 0, false);
        logo.CrossFadeAlpha(1, time, false);
        yield return new WaitForSeconds(time + 1);
        logo.CrossFadeAlpha(0, time, false);
    }

    IEnumerator LoadMainMenu(float time)
    {
        yield return new WaitForSeconds(time);
        LoadingController.sceneToLoad = "MainMenu";
        SceneManager.LoadScene("PlayZone");
    }
}
