/*
 * Holds the level and session state in static fields, plus the flow that ends a level. When
 * `aiCount` reaches zero, `FixedUpdate` starts `WaitTillClear`. When the player runs out of lives,
 * `startGameOver` offers a rewarded continue. That offer is resolved through `RewardedShown` or
 * `onNonSkippableVideoClosed`, which respawn the player, or through `noAdsCor`, which starts
 * `WaitTillClearGameOver`. Both clear coroutines destroy every tracked spawned object, empty the
 * tracking lists, and switch to the score screen. `clearStarted` makes sure only one clear runs
 * per instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLevelProgress : MonoBehaviour
{
    public GameObject ScreenScore;
    public GameObject PlayController;
    public GameObject GameOverSprite;

    /// <summary>
    /// Static, so these fields are shared with other scripts and outlive this component. A
    /// `playerLifes` value of 0 opens the continue menu, and `noAdsCor` sets it to -1.
    /// </summary>
    public static int playerLifes = 3;
    public static int playerBase = 1;
    public static int playerTankLevel = 1;
    public static bool gameOverState;
    
    public static int HiScore = 20000;
    public static int currLevel = 1;
    public static string currWorld;
    public static string lastWorld;    

    public static bool shield;
    public static int score;

    public static int AIalreadySpawned;
    public static int aiCount = 20;
    public static int AIAlive;
    public static int FirstAIDead;
    public static int SecondAIDead;
    public static int ThirdAIDead;
    public static int FourthAIDead;

    public static bool LevelSelected;
    public static bool WordSelected;

    public static int passedLevels;

    public static bool timeStop;

    public GameObject adsMenu;

    public static bool sounds = true;

    public static PlayerTrigger playerObject;

    public Button menuBtn;
    public Button pauseBtn;

    public static int gameHiScore;

    public static int passedLevelsPrefs;

    /// <summary>
    /// Per-instance guard, read by `FixedUpdate` and `noAdsCor`, so that at most one clear
    /// coroutine starts.
    /// </summary>
    private bool clearStarted;

    public static bool RandomPermission = true;

    /// <summary>
    /// Reset to 3 in `Start` and in `noAdsCor`, and reduced by one on each rewarded continue.
    /// `adsNo` sets it to -1.
    /// </summary>
    public static int adsCount = 3;
    public static bool adsPermission = true;

    /// <summary>
    /// Registers this instance in `PlayerTrigger.gameProgress`; `FixedUpdate` later reaches
    /// `disableMenuPause` through that static reference.
    /// </summary>
    void Start()
    {
        adsCount = 3;
        adsPermission = true;
        PlayerTrigger.gameProgress = this;
    }
    /// <summary>
    /// Needs `AdManager.Instance` to exist by the time this component is enabled. The subscription
    /// is removed again in `OnDisable`.
    /// </summary>
    private void OnEnable()
    {
        AdManager.Instance.RewardAction += RewardedShown;
    }
    private void OnDisable()
    {
        AdManager.Instance.RewardAction -= RewardedShown;
    }


    public void onNonSkippableVideoLoaded()
   {

        Debug.Log("Interstitial Loaded");
    }

    public void onNonSkippableVideoFailedToLoad()
    {

        Debug.Log("Interstitial Failed to Load");
    }

    public void onNonSkippableVideoShown()
    {

        Debug.Log("Interstitial Opened");
    }

    public void onNonSkippableVideoFinished()
    {

        Debug.Log("Interstitial Clicked");
    }

    /// <summary>
    /// Does the same as a successful `RewardedShown`. It restores time and sound first, because
    /// `playerSpawn` waits in scaled time, then grants one life and spends one continue.
    /// </summary>
    public void onNonSkippableVideoClosed()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        pauseBtn.onClick.Invoke();
        playerLifes = 1;
        adsCount--;
        adsPermission = true;
        StartCoroutine(playerSpawn());
    }


    void FixedUpdate()
    {
        // Once all enemies are gone, `AIMovement.SMove` is stopped on every physics step, but the
        // clear starts only on the first one.
        if (aiCount == 0)
        {
            gameOverState = true;
            // clearStarted is set as the clear starts, so later physics steps do not start it again.
            if (!clearStarted)
            {
                clearStarted = true;
                PlayerTrigger.gameProgress.disableMenuPause();
                StartCoroutine(WaitTillClear());
            }

            AIMovement.SMove.Stop();
        }
    }

    /// <summary>
    /// If no lives remain, freezes time, mutes audio and locks the menu and pause buttons while the
    /// continue menu is shown. In every other case, goes straight to the game over coroutine.
    /// </summary>
    public void startGameOver()
    {
        if (playerLifes == 0)
        {
            adsPermission = false;
            adsMenu.SetActive(true);
            Time.timeScale = 0;
            menuBtn.interactable = false;
            pauseBtn.interactable = false;
            AudioListener.volume = 0;
            // The menu stays until the player takes the rewarded continue (adsYes) or declines it
            // (adsNo, which goes on to the game over).


        }
        else
        {  

        	StartCoroutine(noAdsCor());
        }


    }

    public void disableMenuPause()
    {
         menuBtn.interactable = false;
         pauseBtn.interactable = false;
    }
    /// <summary>
    /// Hides the menu and unlocks the buttons, but leaves `timeScale` at 0 and audio muted.
    /// `RewardedShown` and `onNonSkippableVideoClosed` set both back to 1.
    /// </summary>
    public void adsYes()
    {
        AudioListener.volume = 1;
        Time.timeScale = 0;
        adsMenu.SetActive(false);
        menuBtn.interactable = true;
        pauseBtn.interactable = true;
        AudioListener.volume = 0;


    }
    /// <summary>
    /// The -1 written to `adsCount` lasts only until `noAdsCor`, which resets it to 3 on the next
    /// frame.
    /// </summary>
    public void adsNo()
    {

        Time.timeScale = 1;
        AudioListener.volume = 1;
        adsCount = -1;
        adsPermission = true;
        adsMenu.SetActive(false);
        menuBtn.interactable = true;
        pauseBtn.interactable = true;




        StartCoroutine(noAdsCor());
    }

    #region Funtions
    /// <summary>
    /// `WaitForSeconds` counts scaled time, so this coroutine would stall while `timeScale` is 0.
    /// Each caller sets it to 1 before starting the coroutine.
    /// </summary>
    IEnumerator playerSpawn()
    {

        yield return new WaitForSeconds(0.5f);

        PlayerController.permissionActions = false;//то перс становится в стартовую точку спавна без права двигаться под пулями
        playerObject.Respawn();
    }

    /// <summary>
    /// Waits one frame before marking the game over. The current world is saved to `lastWorld` and
    /// replaced with "0", and `GameLocalisation` later restores it from `lastWorld`.
    /// </summary>
    IEnumerator noAdsCor()
    {
    	yield return 0;
            gameOverState = true;
            playerLifes = -1;
            adsCount = 3;
        adsPermission = true;
            if (!clearStarted)
            {
                StartCoroutine(WaitTillClearGameOver());
                lastWorld = currWorld;
                currWorld = "0";
            }
            PlayerController.permissionActions = false;
            LevelSelected = false;
    }

    /// <summary>
    /// Waits two seconds of scaled time. It then destroys everything tracked in the static lists
    /// and only after that clears them, because clearing first would drop the references needed to
    /// destroy the objects.
    /// </summary>
    IEnumerator WaitTillClear()
    {
        GameObject.Find("Sound - PlayerMove").GetComponent<AudioSource>().Stop();
        yield return new WaitForSeconds(1f);
        clearStarted = true;
        yield return new WaitForSeconds(1f);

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

        foreach (GameObject go in AIMovement.bullets)
        {
            Destroy(go);
        }

        foreach (GameObject go in BonusesManager.bonusSpawned)
        {
            Destroy(go);
        }

        foreach (Wall wall in BaseManager.baseWalls)
        {
            Destroy(wall);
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

        // Hides the play controls and shows the score screen once the scene is empty.
        PlayController.SetActive(false);
        PlayerController.permissionActions = true;//становится true, чтобы после окончания миссии, можно было сдвинуть танк
        this.GameOverSprite.SetActive(false);
        this.ScreenScore.SetActive(true);


    }

    /// <summary>
    /// Game over variant of `WaitTillClear`, with a single 3-second wait and the same teardown.
    /// </summary>
    IEnumerator WaitTillClearGameOver()
    {
        GameObject.Find("Sound - PlayerMove").GetComponent<AudioSource>().Stop();
        // As on the level-clear path, clearStarted is set before the wait, so a second clear cannot
        // start.
        clearStarted = true;
        yield return new WaitForSeconds(3f);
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

        foreach (GameObject go in AIMovement.bullets)
        {
            Destroy(go);
        }

        foreach (GameObject go in BonusesManager.bonusSpawned)
        {
            Destroy(go);
        }

        foreach (Wall wall in BaseManager.baseWalls)
        {
            Destroy(wall);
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

        PlayController.SetActive(false);
        PlayerController.permissionActions = true;//становится true, чтобы после окончания миссии, можно было сдвинуть танк
        this.GameOverSprite.SetActive(false);
        this.ScreenScore.SetActive(true);
        
        
        
    }


	/// <summary>
	/// Handler for the ad manager's reward result. Success resumes play with one life; failure or a
	/// skip leads to the game over through `noAdsCor`.
	/// </summary>
	private void RewardedShown(bool success)
    {
        Debug.Log("reward " + success);
        if (success)
        {
            Time.timeScale = 1;
            AudioListener.volume = 1;
            pauseBtn.onClick.Invoke();
            playerLifes = 1;
            adsCount--;
            adsPermission = true;
            StartCoroutine(playerSpawn());
        }
        else
        {
            StartCoroutine(noAdsCor());
        }


    }

    #endregion
}
