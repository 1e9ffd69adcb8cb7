/*
 * Button handlers for the start menu. They load the game scene, swap the start canvas with the
 * credits or tutorial canvas, and open a URL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GUI : MonoBehaviour
{
    public Canvas StartUI;
    public Canvas CreditsCanvas;
    public Canvas SettingsCanvas;
    public Canvas TutorialCanvas;
    public void StartGame()
    {
        SceneManager.LoadScene("GameScene");
    }
    public void OpenCredits()
    {
        // Each open and close pair toggles the two canvases in opposite directions, so only one of
        // them shows.
        CreditsCanvas.enabled = true;
        StartUI.enabled = false;
    }

    public void CloseCredits()
    {
        CreditsCanvas.enabled = false;
        StartUI.enabled = true;
    }

    public void OpenTutorial()
    {
        StartUI.enabled = false;
        TutorialCanvas.enabled = true;
    }
    public void CloseTutorial()
    {
        StartUI.enabled = true;
        TutorialCanvas.enabled = false;
    }

    public void OpenLink(string URL)
    {
        Application.OpenURL(URL);
    }
    
    
}
