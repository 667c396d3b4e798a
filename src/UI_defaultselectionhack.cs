/*
 * Forces its default button to be selected whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_defaultselectionhack : MonoBehaviour
{

    public Button defaultbutton;
    Button thisbutton;

    private void Awake()
    {
        thisbutton = gameObject.GetComponent(typeof(Button)) as Button;
    }
    void OnEnable()
    {
        EventSystem ourEV = EventSystem.current;
        // Selecting this button first makes the next call a real change of selection, even if the
        // default was already selected.
        ourEV.SetSelectedGameObject(thisbutton.gameObject);
        ourEV.SetSelectedGameObject(defaultbutton.gameObject);
    }


}
