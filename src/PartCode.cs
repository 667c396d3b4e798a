/*
 * Ends control of a dropped vase part when it first hits something: the collision plays its sound
 * and sets the parent VaseCode's partLand flag.
 */
using UnityEngine;


public class PartCode : MonoBehaviour
{
    
    VaseCode VC;
    UI_VasePieceAccuracy PieceAccuracyPopUp;
    bool Coll;

    private void OnEnable()
    {
        Coll = false;
        VC = transform.parent.GetComponent<VaseCode>();
        PieceAccuracyPopUp = GameObject.FindGameObjectWithTag("UI_accuracy_piece").GetComponent(typeof(UI_VasePieceAccuracy)) as UI_VasePieceAccuracy;
    }
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Coll is cleared on every enable, so only the first contact after the part becomes active
        // counts.
        if (!Coll)
        {


            GetComponent<AudioSource>().Play();
            print("part " + VC.currentPartint + " has landed");
            VC.partLand = true;
            Coll = true;
        }

    }
}
