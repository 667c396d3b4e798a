/*
 * Resets game speed to 1, then loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Restart : MonoBehaviour
{
    private int thisscene;

    public void RestartScene()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }
}
