/*
 * Sets up the Game scene's opening state from the GameLevelProgress flags. With no world chosen it
 * shows the world menu, with a world but no level it shows the level chooser, and with both it
 * runs the level intro. The intro uses two coroutines: StartScreen sets the flags that FixedUpdate
 * turns into bar scaling, and WaitNDStartLevel keeps the menu and pause buttons locked for 2
 * seconds before hiding the intro and activating Scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class GameStart : MonoBehaviour
{

	public GameObject StartLevel, menuWordUI, menuBackground, menuChangeLevel;
	public Button menuButton, pauseButton, fire1Button, fire2Button;
	public Selectable Fire, FireTILLENDOFTIMES;
	public Text currLevel;
	public GameObject Scripts;
	public AudioSource GameStartSound;
	public RectTransform Upper, Bottom;
	public GameObject ButtonsForPeople;
	// Start is called before the first frame update
	void Start()
	{
		Input.ResetInputAxes();
		if (GameLevelProgress.WordSelected == true)
		{
			if (GameLevelProgress.LevelSelected == true)
			{
				StartCoroutine(StartScreen());
				// The label is a fixed text prefix followed by the level number.
				currLevel.text = ("关卡 " + GameLevelProgress.currLevel.ToString());
				StartCoroutine(WaitNDStartLevel());
				GameStartSound.Play();
			}
			else
			{
				menuChangeLevel.SetActive(true);
				ButtonsForPeople.SetActive(true);
				menuBackground.SetActive(true);
				StartLevel.SetActive(false);
				menuButton.interactable = true;
				pauseButton.interactable = false;
				Fire.interactable = false;
				FireTILLENDOFTIMES.interactable = false;
			}
		}
		else
		{
			menuBackground.SetActive(true);
			menuWordUI.SetActive(true);
			StartLevel.SetActive(false);
			StartLevel.SetActive(false);
			menuButton.interactable = true;
			pauseButton.interactable = false;
			Fire.interactable = false;
			FireTILLENDOFTIMES.interactable = false;
		}
	}
	public void OnPressSelectWord(string word)
	{
		GameLevelProgress.currWorld = word;
		GameLevelProgress.WordSelected = true;
		// Reloading the scene runs Start again, which now takes a branch where WordSelected is
		// true.
		SceneManager.LoadScene("Game");
	}
	bool barsOpening = false, barsHeld = false;
	float barsScale = 0;
	/// <summary>
	/// While barsOpening is set and barsHeld is clear, barsScale grows by 7 per second. When
	/// barsOpening is cleared it shrinks back. Both bars are rescaled every step.
	/// </summary>
	private void FixedUpdate()
	{
		if (barsOpening == true)
		{
			if (barsHeld == false)
			{
				// Inside FixedUpdate, Time.deltaTime returns the fixed step, so 0.8 seconds of
				// opening raise barsScale to about 5.6.
				barsScale += 7 * Time.deltaTime;
			}
		}
		if (barsOpening == false)
		{
			if (barsScale > 0)
			{
				if (barsHeld == false)
				{
					barsScale -= 7 * Time.deltaTime;
				}
			}
		}

		Upper.localScale = new Vector3(5.75f, barsScale, 1);
		Bottom.localScale = new Vector3(5.75f, barsScale, 1);

	}

	IEnumerator StartScreen()
	{
		barsOpening = true;
		yield return new WaitForSeconds(0.8f);
		// barsHeld freezes barsScale for 0.4 seconds before both flags clear and the shrink
		// starts.
		barsHeld = true;
		yield return new WaitForSeconds(0.4f);
		barsHeld = false;
		barsOpening = false;
		yield return new WaitForSeconds(0.8f);
	}
	IEnumerator WaitNDStartLevel()
	{
		pauseButton.interactable = false;
		menuButton.interactable = false;
		yield return new WaitForSeconds(2f);
		menuButton.interactable = true;
		pauseButton.interactable = true;
		StartLevel.SetActive(false);
		Scripts.SetActive(true);
	}
}
