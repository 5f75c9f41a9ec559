/*
 * Drives the in-game menu, its confirm dialogs, the level chooser and the on-screen button layout.
 * Panels are switched by toggling GameObjects, and while a menu is open the pause, fire and menu
 * buttons are made non-interactable, with scriptPause freezing the game. The saved Buttons value
 * "00" means the standard layout and any other value the big one; Sound "00" mutes audio.
 * Restarting a level resets GameLevelProgress counters, destroys the objects held in other
 * classes' static lists and reloads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuNavigate : MonoBehaviour
{
    /// <summary>
    /// Level picked in the chooser: 1 to 35 select a level and 36 means switch cartridge; it is
    /// reset to 1 when the chooser opens or the cartridge changes.
    /// </summary>
    public static int currLevelSelected = 1;
    public GameObject gameoverSprite;
    public GameObject pauseSprite;
    public GameObject canvas;
    public GameObject mainCameraLook;
    public GameObject interfacePos;
    public GameObject scoreScreen;
    public GameObject gameOverScreen;
    public GameObject recordScreen;
    public GameObject gameStart;
    public GameObject FireButton1;
    public GameObject FireButton2;
    public Image NintendoScreen;
    public Sprite NintendoScreenBig;
    public Sprite NintendoScreenStandart;
    public bool bigButtOn = false;

    public GameObject menuBackground;
    public GameObject menuUI;
    public GameObject menuAreUSure;
    public GameObject menuPlayLevelAgain;
    public GameObject menuChangeLevel;
    public GameObject menuADS;
    public GameObject Loading;

    public Pause scriptPause;
    [SerializeField] private Toggle soundToogle;
    public Text TextButtons;
    public Joystick scriptJoystick;

    public Button PauseButton;
    public Button MenuButton;
    public Button Continue;
    public Selectable Fire;
    public Selectable FireTILLENDOFTIMES;

    public GameObject ButtonsForPeople;


    //ChangeLevel
    public void MenuBtnClicked()
    {
        if (PlayerPrefs.GetString("Buttons") == "00")
            MenuButton.transform.GetChild(0).gameObject.SetActive(true);
        else
            MenuButton.transform.GetChild(1).gameObject.SetActive(true);
    }

    public void MenuBtnUnClicked()
    {
        if (PlayerPrefs.GetString("Buttons") == "00")
            MenuButton.transform.GetChild(0).gameObject.SetActive(false);
        else
            MenuButton.transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the standard and big pressed images on both the menu and pause buttons; if neither
    /// menu child is active, nothing changes.
    /// </summary>
    public void SwitchBSMenuButton()
    {
        if (MenuButton.transform.GetChild(0).gameObject.activeSelf)
        {
            MenuButton.transform.GetChild(0).gameObject.SetActive(false);
            MenuButton.transform.GetChild(1).gameObject.SetActive(true);
            PauseButton.transform.GetChild(0).gameObject.SetActive(false);
            PauseButton.transform.GetChild(1).gameObject.SetActive(true);
        }
        else if (MenuButton.transform.GetChild(1).gameObject.activeSelf)
        {
            MenuButton.transform.GetChild(1).gameObject.SetActive(false);
            MenuButton.transform.GetChild(0).gameObject.SetActive(true);
            PauseButton.transform.GetChild(1).gameObject.SetActive(false);
            PauseButton.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    private void LateUpdate()
    {
        // Objects tagged Blow are scheduled for destruction one second later; the lookup runs
        // every frame.
        GameObject[] blows = GameObject.FindGameObjectsWithTag("Blow");
        foreach (GameObject blow in blows)
        {
            Destroy(blow, 1f);
        }

        // GetKey is true on every frame the key is held, so this reruns while Escape stays down;
        // it is skipped after game over or while the ad menu is shown.
        if (Input.GetKey("escape") && GameLevelProgress.gameOverState == false && !menuADS.activeSelf)
        {
            if (scriptPause.paused == false)
                scriptPause.PauseMethod();

            MenuBtnClicked();
            menuBackground.SetActive(true);
            PauseButton.interactable = false;
            menuUI.SetActive(false);
            menuAreUSure.SetActive(true);
        }
    }

    /// <summary>
    /// Acts according to which panel is open. If the background is hidden, it opens the menu. From
    /// the level chooser or the quit dialog, it steps back to the main menu. Otherwise it closes
    /// the menu, but only when a level is selected.
    /// </summary>
    public void MenuClicked()
    {
        if (!menuBackground.activeSelf)
        {
            MenuBtnClicked();
            menuBackground.SetActive(true);
            menuUI.SetActive(true);
            PauseButton.interactable = false;
            Fire.interactable = false;
            FireTILLENDOFTIMES.interactable = false;

            if (scriptPause.paused == false)
                scriptPause.PauseMethod();
        }
        else if (menuChangeLevel.activeSelf)
        {
            MenuBtnClicked();
            menuChangeLevel.SetActive(false);
            ButtonsForPeople.SetActive(false);
            menuUI.SetActive(true);
            PauseButton.interactable = false;
            // ChangeLevel cleared LevelSelected, so the last branch cannot close the menu from
            // here, and Continue is disabled as well.
            Continue.interactable = false;
        }
        else if (menuAreUSure.activeSelf)
        {
            MenuBtnClicked();
            menuAreUSure.SetActive(false);
            menuUI.SetActive(true);
        }
        else if (GameLevelProgress.LevelSelected == true)
        {
            menuBackground.SetActive(false);
            menuUI.SetActive(false);
            PauseButton.interactable = true;
            Fire.interactable = true;
            FireTILLENDOFTIMES.interactable = true;
            MenuBtnUnClicked();
        }

        ShowBanner();
    }

    /// <summary>
    /// Closes the menu and re-enables the controls without checking LevelSelected; the pause state
    /// is left as it is.
    /// </summary>
    public void ButtonContinue()
    {
        menuBackground.SetActive(false);
        menuUI.SetActive(false);
        PauseButton.interactable = true;
        Fire.interactable = true;
        FireTILLENDOFTIMES.interactable = true;
        MenuBtnUnClicked();

        ShowBanner();
    }

    /// <summary>
    /// Opens the quit confirmation and locks every control including the menu button; AreUSureNo
    /// unlocks the menu button again.
    /// </summary>
    public void closeGame()
    {
        menuUI.SetActive(false);
        menuAreUSure.SetActive(true);
        PauseButton.interactable = false;
        Fire.interactable = false;
        FireTILLENDOFTIMES.interactable = false;
        MenuButton.interactable = false;

        ShowBanner();
    }

    /// <summary>
    /// Toggles the layout by shifting UI objects by fixed amounts. Each branch moves by the exact
    /// negative of the other, so the moves are relative and assume the layout is in the opposite
    /// state. The big branch runs whenever bigButtOn is false or Buttons reads "00".
    /// </summary>
    public void bigButtons()
    {
        if (bigButtOn == false || PlayerPrefs.GetString("Buttons") == "00")
        {
            NintendoScreen.sprite = NintendoScreenBig;
            bigButtOn = true;

            // Example: the canvas moves 70 units left here and 70 right in the standard branch,
            // returning to where it started.
            canvas.transform.position -= new Vector3(70, 0, 0);
            mainCameraLook.transform.position -= new Vector3(70, 0, 0);
            interfacePos.transform.position += new Vector3(70, 0, 0);
            scoreScreen.transform.position += new Vector3(200, 0, 0);
            gameOverScreen.transform.position += new Vector3(30, 0, 0);
            gameoverSprite.transform.position += new Vector3(100, 0, 0);
            pauseSprite.transform.position += new Vector3(70, 0, 0);
            recordScreen.transform.position += new Vector3(70, 0, 0);

            FireButton1.transform.position += new Vector3(-80, 180, 0);
            RectTransform size1 = FireButton1.GetComponent<RectTransform>();
            size1.sizeDelta -= new Vector2(0, 200);
            FireButton2.transform.position -= new Vector3(-130, 315, 0);

            // Saved so that MenuBtnClicked and Pause pick the big pressed images.
            PlayerPrefs.SetString("Buttons", "01");
            TextButtons.text = Localisation.GetString("bigButtons") + ": " + Localisation.GetString("On");
        }
        else
        {
            NintendoScreen.sprite = NintendoScreenStandart;
            bigButtOn = false;

            canvas.transform.position += new Vector3(70, 0, 0);
            mainCameraLook.transform.position += new Vector3(70, 0, 0);
            interfacePos.transform.position -= new Vector3(70, 0, 0);
            scoreScreen.transform.position -= new Vector3(200, 0, 0);
            gameOverScreen.transform.position -= new Vector3(30, 0, 0);
            gameoverSprite.transform.position -= new Vector3(100, 0, 0);
            pauseSprite.transform.position -= new Vector3(70, 0, 0);
            recordScreen.transform.position -= new Vector3(70, 0, 0);

            FireButton1.transform.position -= new Vector3(-80, 180, 0);
            RectTransform size1 = FireButton1.GetComponent<RectTransform>();
            size1.sizeDelta += new Vector2(0, 200);
            FireButton2.transform.position += new Vector3(-130, 315, 0);

            PlayerPrefs.SetString("Buttons", "00");
            TextButtons.text = Localisation.GetString("bigButtons") + ": " + Localisation.GetString("Off");
        }
    }

    /// <summary>
    /// Calls Application.Quit, then calls U3DToAndroidExit on the current Android activity through
    /// the UnityPlayer class; the using blocks dispose the Java references.
    /// </summary>
    public void AreUSureYes()
    {
        Application.Quit();
        Debug.Log("-------------退出游戏-------------");
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("U3DToAndroidExit");
            }
        }
    }

    /// <summary>
    /// Closes both the quit and the replay confirmations and returns to the main menu.
    /// </summary>
    public void AreUSureNo()
    {
        menuAreUSure.SetActive(false);
        menuPlayLevelAgain.SetActive(false);
        menuUI.SetActive(true);
        MenuButton.interactable = true;

        ShowBanner();
    }

    void OnApplicationFocus()
    {
        // Joystick input is zeroed on any focus change, gained or lost. The game pauses unless it
        // is already paused, over, or loading. Volume 0 here is restored by UnPause unless
        // Sound is "00".
        scriptJoystick.Zero();

        if (!scriptPause.paused && !GameLevelProgress.gameOverState && !Loading.activeSelf)
        {
            AudioListener.volume = 0f;
            scriptPause.PauseMethod();
        }
    }

    /// <summary>
    /// Same guard and pause as OnApplicationFocus, run when the app is paused or resumed.
    /// </summary>
    void OnApplicationPause()
    {
        scriptJoystick.Zero();

        if (!scriptPause.paused && !GameLevelProgress.gameOverState && !Loading.activeSelf)
        {
            AudioListener.volume = 0f;
            scriptPause.PauseMethod();
        }
    }

    /// <summary>
    /// Saves "01" or "00" under Sound and applies the volume at once; Start and UnPause read the
    /// saved value back.
    /// </summary>
    public void SoundToogle(bool isOn)
    {
        if (isOn)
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

    public void PlayAgainThisLevel()
    {
        menuUI.SetActive(false);
        menuPlayLevelAgain.SetActive(true);
        PauseButton.interactable = false;
        Fire.interactable = false;
        FireTILLENDOFTIMES.interactable = false;
        MenuButton.interactable = false;

        ShowBanner();
    }

    /// <summary>
    /// Restarts the current level. It restores currWorld when it reads "0" and resets lives to 3,
    /// tank level to 1, score to 0, enemies to spawn to 20 and every death counter to 0. It then
    /// destroys what the static lists hold and reloads the Game scene.
    /// </summary>
    public void PlayAgainThisLevelYesButton()
    {
        if (GameLevelProgress.currWorld == "0")
        {
            GameLevelProgress.currWorld = GameLevelProgress.lastWorld;
        }

        PauseButton.interactable = true;
        Fire.interactable = true;
        FireTILLENDOFTIMES.interactable = true;
        MenuButton.interactable = true;

        GameLevelProgress.aiCount = 20;
        GameLevelProgress.AIalreadySpawned = 0;
        GameLevelProgress.AIAlive = 0;
        GameLevelProgress.FirstAIDead = 0;
        GameLevelProgress.SecondAIDead = 0;
        GameLevelProgress.ThirdAIDead = 0;
        GameLevelProgress.FourthAIDead = 0;
        GameLevelProgress.playerLifes = 3;
        GameLevelProgress.playerTankLevel = 1;
        GameLevelProgress.score = 0;
        GameLevelProgress.gameOverState = false;
        // UnPause only runs when paused, so timeScale is also set to 1 below for the case where
        // the game was not paused.
        if (scriptPause.paused == true)
            scriptPause.UnPause();
       
        // These lists are static and outlive the scene, so their objects are destroyed and the
        // lists cleared before the reload; otherwise Map would add new objects after stale
        // references.
        foreach (GameObject go in Map.allObject)
        {
            Destroy(go);
        }
        foreach (GameObject go in AIMovement.debugLabels)
        {
            Destroy(go);
        }
        foreach (GameObject go in AITrigger.blowList)
        {
            Destroy(go);
        }
        foreach (GameObject go in SpawnManager.tanks)
        {
            Destroy(go);
        }
        foreach (GameObject go in Map.spawnObjects)
        {
            Destroy(go);
        }

        foreach (GameObject go in InterfaceAI.InterfaceAIList)
        {
            Destroy(go);
        }
        foreach(GameObject go in AIMovement.bullets)
        {
            Destroy(go);
        }
        foreach(GameObject go in BonusesManager.bonusSpawned)
        {
            Destroy(go);
        }
        // baseWalls holds Wall components, so Destroy removes only the component; their
        // GameObjects are in Map.allObject and were destroyed above.
        foreach (Wall go in BaseManager.baseWalls)
        {
            Destroy(go);
        }
        BaseManager.baseWalls.Clear();
        BonusesManager.bonusSpawned.Clear();
        AIMovement.bullets.Clear();
        InterfaceAI.InterfaceAIList.Clear();
        Map.spawnObjects.Clear();
        Map.allObject.Clear();
        AIMovement.debugLabels.Clear();
        AITrigger.blowList.Clear();
        SpawnManager.tanks.Clear();
        // Re-allows player actions, which PauseMethod turned off.
        PlayerController.permissionActions = true;
        UpgradeADS();
            Time.timeScale = 1f;

        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Opens the level chooser with the selection back at 1. LevelSelected is cleared so
    /// MenuClicked cannot simply close the menu, the controls are locked and the ad counters are
    /// refilled.
    /// </summary>
    public void ChangeLevel()
    {
        if (GameLevelProgress.currWorld == "0")
        {
            GameLevelProgress.currWorld = GameLevelProgress.lastWorld;
        }

        currLevelSelected = 1;
        ButtonsForPeople.SetActive(true);
        GameLevelProgress.LevelSelected = false;
        menuUI.SetActive(false);
        menuChangeLevel.SetActive(true);
        PauseButton.interactable = false;
        Fire.interactable = false;
        FireTILLENDOFTIMES.interactable = false;
        UpgradeADS();

        ShowBanner();
    }

    public void ChangeCartridge()
    {
        currLevelSelected = 1;
        GameLevelProgress.WordSelected = false;
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Example: with currLevelSelected 12, currLevel becomes 12 and the level restarts through
    /// PlayAgainThisLevelYesButton; 36 changes cartridge instead, and values outside 1 to 36 do
    /// nothing.
    /// </summary>
    public void ChooseBtn_forPeople()
    {
        if (currLevelSelected == 36)
        {
            ChangeCartridge();
        }
        else
        {
            if (currLevelSelected >= 1 && currLevelSelected <= 35)
            {
                GameLevelProgress.currLevel = currLevelSelected;
                GameLevelProgress.LevelSelected = true;
                PlayAgainThisLevelYesButton();
            }
        }
    }

    private void ShowBanner()
    {
    }

    private void UpgradeADS()
    {
        GameLevelProgress.adsCount = 3;
        GameLevelProgress.adsPermission = true;
    }
    void Start()
    {
        // Any Sound value other than "00", including an unset key, counts as on.
        if (PlayerPrefs.GetString("Sound") == "00")
        {
            soundToogle.isOn = false;
            AudioListener.volume = 0;
        }
        else
        {
            soundToogle.isOn = true;
            AudioListener.volume = 1;
        }
    }
}
