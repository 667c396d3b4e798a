using UnityEngine;
using TMPro;

/// <summary>
/// Keeps the running score; AddTotalScore is invoked by name through SendMessage.
/// </summary>
public class score_getscore : MonoBehaviour
{
    public VaseGameCode ourVaseGameCode;

    TMP_Text myText;
    public int accuracy;
    public int score_toAdd;
    public int score_now;

    Animator myAnimator;

    // Start is called before the first frame update
    void Start()
    {
        myAnimator = gameObject.GetComponent(typeof(Animator)) as Animator;
        myText = gameObject.GetComponent(typeof(TMP_Text)) as TMP_Text;

        score_now = 0; 
    }

    // Update is called once per frame
    void Update()
    {
       //this rounds to int
        accuracy = Mathf.RoundToInt(ourVaseGameCode.VC.totalAccuracy);
    }

     /// <summary>
     /// Example: accuracy 85 adds 42, since integer division drops the half; the score shows seven
     /// padded digits.
     /// </summary>
     void AddTotalScore()
    {
        myAnimator.SetTrigger("Fire");
        score_toAdd = accuracy / 2; //adding total accuracy of vase by 2
        score_now = score_now + score_toAdd;
        myText.text = score_now.ToString("0000000");
    }
}
