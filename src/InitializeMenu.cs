/*
 * Drives the main menu. On the first entry in each run it loads the best score and the
 * passed-level count from PlayerPrefs. It then fills the progress percentage and high-score
 * labels, locks rotation to landscape and applies the saved sound setting. Button handlers switch
 * worlds, toggle sound and show or hide the exit confirmation, which the Escape key also opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class InitializeMenu : MonoBehaviour
{
	public GameObject ExitFromGame, Exit, Qcoin;
	public Toggle soundToogle;
	public Text PassedPercent, Hiscore;
	public static int currScore = 0;
	/// <summary>
	/// This field is static, so the PlayerPrefs read in Start happens once per application run
	/// rather than on every menu load.
	/// </summary>
	public static bool fstLogged = false;
	/// <summary>
	/// The value is computed once, when the class is first used, so later changes to the screen
	/// size do not update it.
	/// </summary>
	public static float Aspect = (float)Screen.width / Screen.height;
	string passedlevels;
	// Start is called before the first frame update
	void Start()
	{
		if (!fstLogged)
		{
			fstLogged = true;
			GameLevelProgress.gameHiScore = PlayerPrefs.GetInt("HiScore");
			GameLevelProgress.passedLevelsPrefs = PlayerPrefs.GetInt("PassedLevelsInt");
			GameLevelProgress.passedLevels = GameLevelProgress.passedLevelsPrefs;
		}
		if (GameLevelProgress.passedLevelsPrefs == 0)
			PassedPercent.text = "0%";
		else
		{
			// For 35 passed levels this gives "20", and for 1 it gives "0.5714286", which the
			// default case cuts to its first four characters, showing "0.57%".
			passedlevels = (GameLevelProgress.passedLevelsPrefs / 175f * 100f).ToString();
			switch (passedlevels.Length)
			{
				case 0:
					PassedPercent.text = ("0%");
					break;
				case 1:
					PassedPercent.text = (passedlevels[0]) + "%";
					break;
				case 2:
					PassedPercent.text = (passedlevels[0]) + "" + (passedlevels[1]) + "%";
					break;
				case 3:
					PassedPercent.text = (passedlevels[0]) + "" + (passedlevels[1]) + "" + (passedlevels[2]) + "%";
					break;
				case 4:
					PassedPercent.text = (passedlevels[0]) + "" + (passedlevels[1]) + "" + (passedlevels[2]) + "" + (passedlevels[3]) + "%";
					break;
				default:
					PassedPercent.text = (passedlevels[0]) + "" + (passedlevels[1]) + "" + (passedlevels[2]) + "" + (passedlevels[3]) + "%";
					break;
			}
		}

		// At 20000 or below, the label shows a fixed 20 000.
		if (GameLevelProgress.gameHiScore > 20000)
			Hiscore.text = (GameLevelProgress.gameHiScore.ToString());
		else
			Hiscore.text = ("20 000");

		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;

		// Only the exact string 00 mutes the sound, and any other value, including a missing key,
		// turns sound on.
		if (PlayerPrefs.GetString("Sound") == "00")
		{
			soundToogle.isOn = false;
			AudioListener.volume = 0f;
		}
		else
		{
			soundToogle.isOn = true;
			AudioListener.volume = 1f;
		}
	}
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Exit.SetActive(false);
			Qcoin.SetActive(false);
			ExitFromGame.SetActive(true);
		}
	}
	public void ButtonSureExit()
	{
		ExitFromGame.SetActive(true);
	}
	public void ButtonWorld(GameObject Button)
	{
		GameLevelProgress.currWorld = Button.name;
		SceneManager.LoadScene("Game");
	}
	public void ButtonExitGame()
	{
		Application.Quit();
	}
	public void ButtonReturnToGame()
	{
		ExitFromGame.SetActive(false);
		Exit.SetActive(true);
		Qcoin.SetActive(true);
	}
	public void SoundToogle(bool isOn)
	{
		if (isOn == true)
		{
			PlayerPrefs.SetString("Sound", "01");
			AudioListener.volume = 1f;
		}
		else
		{
			PlayerPrefs.SetString("Sound", "00");
			AudioListener.volume = 0f;

		}
	}
}
