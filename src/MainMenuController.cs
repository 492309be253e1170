/*
 * Menu actions. Scene requests first store the target name in LoadingController.sceneToLoad, then
 * switch to the LoadingScreen scene, which loads the target. ExitGame quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public void LoadScene(string sceneName)
    {
        LoadingController.sceneToLoad = sceneName;
        SceneManager.LoadScene("LoadingScreen");
    }

    public void LoadBattleScene()
    {
        LoadScene("BattleScene");
    }

    public void LoadMainMenu()
    {
        LoadScene("MainMenu");
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
