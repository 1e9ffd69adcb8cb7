/*
 * Keeps one settings panel alive across scene loads and uses it as a pause menu. It pauses by
 * setting Time.timeScale to 0 and resumes by setting it back to 1. OpenSettings acts as a toggle,
 * and MainMenu clears the pause before loading the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
    public GameObject SettingsPanel;
    public GameObject SettingsButton;

    public Button BackToMenu;

    private bool IsPaused;

    public static SettingsController Instance { get; private set; }

    private void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys itself so Instance
        // stays unique.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void MainMenu()
    {
        IsPaused = false;
        // Time is restored before loading so the Menu scene does not start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
        SettingsPanel.gameObject.SetActive(false);
    }

    public void OpenSettings()
    {

        // A call while paused closes the panel instead of reopening it.
        if (IsPaused)
        {
            IsPaused = false;
            Time.timeScale = 1;
            SettingsPanel.gameObject.SetActive(false);
            return;
        }

        // Returning to the menu makes no sense while already in Menu, so the button is hidden
        // there.
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            BackToMenu.gameObject.SetActive(false);
        }
        else
        {
            BackToMenu.gameObject.SetActive(true);
        }

        IsPaused = true;
        Time.timeScale = 0;
        SettingsPanel.gameObject.SetActive(true);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
