using UnityEngine;
using TMPro;

/// <summary>
/// Holds references only; Update does nothing.
/// </summary>
public class vasesdone : MonoBehaviour
{
    public TMP_Text text_vasesdone;
    public VaseGameCode ourVaseCode;

    // Update is called once per frame
    void Update()
    {
        
    }
}
