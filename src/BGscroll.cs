using UnityEngine;

/// <summary>
/// Moves the background horizontally with the game's scroll offset; ScrollAmp sets the parallax
/// depth.
/// </summary>
public class BGscroll : MonoBehaviour
{
    VaseGameCode VGC;
    public float ScrollAmp;
    Vector3 defPos;

    // Start is called before the first frame update
    void Start()
    {
        VGC = GameObject.Find("Code").GetComponent<VaseGameCode>();
        defPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(VGC.ScrollOffset * ScrollAmp, defPos.y, defPos.z);
    }
}
