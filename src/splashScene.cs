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
	/// Waits 3 s, then loads the Game scene.
	/// </summary>
	IEnumerator Run(){
		
		yield return new WaitForSeconds(3);
		SceneManager.LoadScene("Game");
	}


}
