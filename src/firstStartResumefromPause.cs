/*
 * Holds a pause controller reference, assigned in the inspector.
 */
using UnityEngine;

public class firstStartResumefromPause : MonoBehaviour
{
    public UI_PAUSE ourPause;

}
