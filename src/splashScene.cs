using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class splashScene: MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
		StartCoroutine(Run());
    }

	/// <summary>
	/// Only waits 3 s; no scene is loaded from here.
	/// </summary>
	IEnumerator Run(){
		
		yield return new WaitForSeconds(3);
	}


}
