/*
 * Shows the game-over canvas and silences the game, or hides it and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverCanvas : MonoBehaviour
{
    public Canvas GameOCanvas;

    public GameObject spawner;

    public void OpenGameOverCanvas(bool enable)
    {
        if (enable)
        {
            Destroy(spawner);

            // Clears the clips of the first three loop sources, so MusicController.LoopSounds must
            // hold at least three.
            for(int i = 0; i < 3; i++)
            {
                MusicController.Instance.LoopSounds[i].clip = null; 
            }
            MusicController.Instance.Sounds.Stop();
        }
        else
        {
            // Restores normal time before the reload.
            Time.timeScale = 1f;
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        GameOCanvas.enabled = enable;
    }
}
