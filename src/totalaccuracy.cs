using UnityEngine;
using TMPro;
/// <summary>
/// Shows the text VaseCode last wrote and tints it by the current vase accuracy.
/// </summary>
public class totalaccuracy : MonoBehaviour
{
    public VaseGameCode VGC;
    public TMP_Text ourText;
    public string accuracyvalue;

    // Update is called once per frame
    void Update()
    {
        ourText.text = accuracyvalue;

        // Values above 69 turn green, matching the totalAccuracy > 70 pass check only
        // approximately.
        if (VGC.VC.totalAccuracy >69)
        {
            ourText.color = new Color(0.5f,1,0.5f); //gets greenish when you're above 70
        }
        else
        {
            ourText.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }
}
