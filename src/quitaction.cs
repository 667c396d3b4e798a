/*
 * Exposes a public quit method that a UI button can call.
 */
using UnityEngine;

public class quitaction : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }

}
