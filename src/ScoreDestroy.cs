/*
 * Destroys its own game object one second after it starts.
 */
using System.Collections;
using UnityEngine;

public class ScoreDestroy : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(waitTillDestroy());
    }

    IEnumerator waitTillDestroy()
    {
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
