/*
 * Pauses by saving the current time scale, showing the pause canvas and setting the scale to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class UI_PAUSE : MonoBehaviour
{
    public float StoreTimeScale;

    public GameObject Pause_Canvas;

    private void Awake()
    {

    }

    public void Pause()
    {
        // A second Escape while paused keeps the speed stored by the first, not zero.
        if (Time.timeScale > 0) StoreTimeScale = Time.timeScale;
    

        Pause_Canvas.SetActive(true);
        Time.timeScale = 0;
    }

    public void Resume()
    {

        // Restores the speed saved by Pause, so speed gained from earlier parts carries on after
        // resuming.
        Time.timeScale = StoreTimeScale;
        Pause_Canvas.SetActive(false);
    }

    public void ExitGame()
    {
        SceneManager.LoadScene(0);
    }

    public void RestartScene()
    {
        // Both are reset so the reloaded scene starts neither frozen nor sped up.
        StoreTimeScale = 1;
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }
}
