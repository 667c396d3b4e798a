/*
 * Starts a coroutine by name on each enable; it only waits one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class accuracypopupanimation : MonoBehaviour
{

    IEnumerator turnonturnoff()
    {
        yield return new WaitForSeconds(1);
    }
    private void OnEnable()
    {
        StartCoroutine("turnonturnoff");
    }


}
