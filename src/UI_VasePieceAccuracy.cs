/*
 * Shows a landed part's score: VaseCode reaches both methods through SendMessage, first SetVase,
 * then Refresh after each landing.
 */
using UnityEngine;
using TMPro;
public class UI_VasePieceAccuracy : MonoBehaviour
{
        public VaseCode ourVaseCode;
        public Animator myvisuals;

        public TMP_Text float_accuracy;

        public void SetVase(GameObject TargetVase)
        {
            ourVaseCode = TargetVase.GetComponent(typeof(VaseCode)) as VaseCode;
        }
        void Refresh(string ourcurrentaccuracy)
        {
            myvisuals.SetTrigger("Fire");

            //set position
            gameObject.transform.position = ourVaseCode.currentPart.transform.position;
            float_accuracy.text = ourcurrentaccuracy;

    
        }
}
