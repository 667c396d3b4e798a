using UnityEngine;
using TMPro;

/// <summary>
/// Holds references only; Update does nothing.
/// </summary>
public class ui_totalaccuracy : MonoBehaviour
{
    public TMP_Text text_totalaccuracy;
    public VaseGameCode ourVaseCode;

    // Update is called once per frame
    void Update()
    {
        
    }
}
