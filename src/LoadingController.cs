/*
 * Loads the scene named in the static sceneToLoad asynchronously from Start, so that name must be
 * set before this scene starts. Each frame it copies the operation's progress into loadingSlider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    public static string sceneToLoad;
    public Slider loadingSlider;
    private AsyncOperation async;

    void Start()
    {
        SyncLoadLevel(sceneToLoad);
    }

    void Update()
    {
        if(async != null)
            loadingSlider.value = async.progress;
    }

    void SyncLoadLevel(string levelName)
    {
        async = SceneManager.LoadSceneAsync(levelName);
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        yield return async;
    }
}
