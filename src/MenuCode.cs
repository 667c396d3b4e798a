using UnityEngine;
using UnityEngine.SceneManagement;


public class MenuCode : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Resets the speed that gameplay raises, since timeScale survives scene loads.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey fires every frame held, so holding Space can call LoadScene repeatedly.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKey(KeyCode.Space))
        {
            SceneManager.LoadScene(1); //change if need be, but in the scene list, the first scene is the menu, the second is the game, so 1 is the game scene. this is a ridiculous workaround lol
        }
    }
}
