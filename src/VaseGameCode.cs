using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Owns game state, vase spawning, scroll offset, game over and best score.
/// </summary>
public class VaseGameCode : MonoBehaviour
{

    /// <summary>
    /// Every state other than 1 stops piece control and input; only 2 slides the vase.
    /// </summary>
    public int GameState = 1; //1 is normal, 2 is switching, 3 is lose
                              //also these don't have breaks for switches LOL. not sure how well that works

    public GameObject[] Vases;
    public GameObject CurrentVase;

    public score_getscore ScoreCode;

    public VaseCode VC;
    public int vaseint;
    int[] vaseprevint = new int[2];
    int vasecount;

    public float ScrollOffset; //public as allows for parallax?
    public AudioSource audio_wind;

    public GameObject GO_Canvas;
    public Text GO_Text;

    public UI_PAUSE ourPause;

    public TextMeshProUGUI vasesText;

    public score_getscore ourGetScore;

    // Start is called before the first frame update
    void Start()
    {
        GO_Canvas.SetActive(false); //dumb shit
        // The first call also adds a score from the first vase's empty accuracy, which is zero.
        NewVase();
    }

    public void NewVase()
    {
        if (CurrentVase != null)
        {
            Destroy(CurrentVase);
            // Remember the last two vases so the next pick differs from both.
            vaseprevint[1] = vaseprevint[0]; //shifting along
            vaseprevint[0] = vaseint;

        }

        vasesText.text = vasecount.ToString();

        ourGetScore.SendMessage("AddTotalScore");
        print("New Vase");
        GameState = 1;
        // Needs at least three vase prefabs, or this loop never ends.
        while (vaseint == vaseprevint[0]  || vaseint == vaseprevint[1]) //shoddy workaround
        {
            vaseint = Random.Range(0, Vases.Length);
        }
        vasecount++;
        CurrentVase = Instantiate(Vases[vaseint]);
        VC = CurrentVase.GetComponent<VaseCode>();

    }

    public void GameOver()
    {
        print("Game Over");
        GameState = 3;
        // The count was advanced when the failed vase spawned, so step it back.
        vasecount--;
        GO_Canvas.SetActive(true);

        // Only a higher score overwrites the stored best.
        if (ScoreCode.score_now > PlayerPrefs.GetInt("BestScore",0)) 
        
        {
            PlayerPrefs.SetInt("BestScore", ScoreCode.score_now);
        }
  
            GO_Text.text = "Vases Completed: " + vasecount + "\nScore: " + ScoreCode.score_now + "\nAll Time Best Score: " + PlayerPrefs.GetInt("BestScore",0);


    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.R))
        {
            // Restore normal speed before reloading, since timeScale persists across scenes.
            Time.timeScale = 1;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex); //see what i did there?
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ourPause.Pause();
        }

        if (VC.currentPart != null && GameState == 1)
        {
            // Eases the scroll toward a tenth of the falling piece's x.
            ScrollOffset = Mathf.Lerp(ScrollOffset, VC.currentPart.transform.position.x / 10, Time.deltaTime);
        }
        else
        {
            ScrollOffset = Mathf.Lerp(ScrollOffset, 0, Time.deltaTime);
        }

    }
}
