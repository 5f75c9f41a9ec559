/*
 * When Okay is pressed, saves Accepted as 1, disables the button so it cannot be pressed again,
 * waits one second and loads the Game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadGameAfterPP : MonoBehaviour
{
	public Button ppB;
	public void Okay()
	{
		PlayerPrefs.SetInt("Accepted", 1);
		StartCoroutine(WaitPPAndLoad());
	}
	IEnumerator WaitPPAndLoad()
	{
		ppB.interactable = false;
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene("Game");
	}
}
