/*
 * Runs the end-of-level tally. Start hides the game interface and shows the run score and the high
 * score. After one second, each of the four enemy kinds is counted up from zero to its kill count
 * in GameLevelProgress, one step every 0.2 s with a sound. Each counter starts the next when it
 * finishes, and the last one shows the total. WaitAndLoadLevel then either records the cleared
 * level and loads the next one, or, with no lives left, resets the run and shows the game-over
 * screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenScore : MonoBehaviour {

    /// <summary>
    /// Tally counters for the four kinds; each ends equal to that kind's kill count, and allAIDead
    /// sums them.
    /// </summary>
    private int FirstAI;
    private int SecondAI;
    private int ThirdAI;
    private int FourthAI;
    public GameObject FirstAIDead;
    public GameObject SecondAIDead;
    public GameObject ThirdAIDead;
    public GameObject FourthAIDead;
    public GameObject AllScore;
    public GameObject AllAIDead;
    public GameObject GameOverScreen;
    public GameObject Interface;
    public GameObject ScoreScreen;
    public GameObject Loading;

    public Text FAIPts;
    public Text SAIPts;
    public Text TAIPts;
    public Text FrthAIPts;
    public Text HiScore;

    public AudioSource soundScore;

    


    void Start() {

        Input.ResetInputAxes();
     
        // The shown high score never drops below 20000: a stored 15000 shows as 20000, and a
        // stored 23500 as 23500.
        if (GameLevelProgress.gameHiScore > 20000)
        {
            HiScore.text = GameLevelProgress.gameHiScore.ToString();
        }
        else
        {
            HiScore.text = "20000";
        }

        Interface.SetActive(false);

        AllScore.SetActive(true);
        AllScore.GetComponent<Canvas>().GetComponentInChildren<Text>().text = GameLevelProgress.score.ToString();


        FirstAIDead.SetActive(true);
        SecondAIDead.SetActive(true);
        ThirdAIDead.SetActive(true);
        FourthAIDead.SetActive(true);
        
        StartCoroutine(StartDynamicChange());
    }

    IEnumerator StartDynamicChange()
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(DynamicChange());
    }

    /// <summary>
    /// Each call shows the current count, then either hands off to the next kind or increments and
    /// restarts itself. With FirstAIDead = 3 it shows 0, 1, 2, 3 (points 0 to 300) over four 0.2 s
    /// ticks; with 0 it shows 0 once and moves on.
    /// </summary>
    IEnumerator DynamicChange() {

        yield return new WaitForSeconds(0.2f);
        soundScore.Play();
        FirstAIDead.GetComponent<Canvas>().GetComponentInChildren<Text>().text = FirstAI.ToString();
        FAIPts.text = (FirstAI * 100).ToString();
        if (FirstAI == GameLevelProgress.FirstAIDead) {
            StartCoroutine(SecondDynamicChange());
            yield break;
        }
        // Incrementing after the equality check leaves FirstAI equal to the kill count when the
        // chain ends.
        FirstAI++;
        StartCoroutine(DynamicChange());

    }

    IEnumerator SecondDynamicChange()
    {
        yield return new WaitForSeconds(0.2f);
        soundScore.Play();
        SecondAIDead.GetComponent<Canvas>().GetComponentInChildren<Text>().text = SecondAI.ToString();
        // The second kind is worth 200 points per kill; the third and fourth use 300 and 400.
        SAIPts.text = (SecondAI * 200).ToString();
        if (SecondAI == GameLevelProgress.SecondAIDead)
        {
            StartCoroutine(ThirdDynamicChange());
            yield break;
        }
        SecondAI++;
        StartCoroutine(SecondDynamicChange());
    }

    IEnumerator ThirdDynamicChange()
    {
        yield return new WaitForSeconds(0.2f);
        soundScore.Play();
        ThirdAIDead.GetComponent<Canvas>().GetComponentInChildren<Text>().text = ThirdAI.ToString();
        TAIPts.text = (ThirdAI * 300).ToString();
        if (ThirdAI == GameLevelProgress.ThirdAIDead)
        {
            StartCoroutine(FourthDynamicChange());
            yield break;
        }
        ThirdAI++;
        StartCoroutine(ThirdDynamicChange());
    }

    IEnumerator FourthDynamicChange()
    {
        yield return new WaitForSeconds(0.2f);
        soundScore.Play();
        FourthAIDead.GetComponent<Canvas>().GetComponentInChildren<Text>().text = FourthAI.ToString();
        FrthAIPts.text = (FourthAI * 400).ToString();
        if (FourthAI == GameLevelProgress.FourthAIDead)
        {
            StartCoroutine(allAIDead());
            yield break;
        }
        FourthAI++;
        StartCoroutine(FourthDynamicChange());
    }


    IEnumerator allAIDead() {
        
        yield return null;
        soundScore.Play();

        // Total kills: counts of 3, 2, 1 and 0 show 6.
        AllAIDead.GetComponent<Canvas>().GetComponentInChildren<Text>().text = (FirstAI + SecondAI + ThirdAI + FourthAI).ToString();

        StartCoroutine(WaitAndLoadLevel());
    }




    /// <summary>
    /// Both branches first clear timeStop and set RandomPermission, before any waiting.
    /// </summary>
    IEnumerator WaitAndLoadLevel() {
        GameLevelProgress.timeStop = false;
        GameLevelProgress.RandomPermission = true;


        if(GameLevelProgress.playerLifes > 0) {


            // passedLevels counts each level once and stops at 175. The PlayerPrefs key is the
            // level number followed by the world string, so level 12 in world "3" gives "123". The
            // key is set to 1 just below, so replaying a cleared level adds nothing.
            if (GameLevelProgress.passedLevels < 175)
            {
                if (PlayerPrefs.GetInt(GameLevelProgress.currLevel.ToString() + GameLevelProgress.currWorld) != 1)
                {
                    GameLevelProgress.passedLevels++;
                }
            }
            GameLevelProgress.passedLevelsPrefs = GameLevelProgress.passedLevels;
            PlayerPrefs.SetInt("PassedLevelsInt", GameLevelProgress.passedLevels);

            PlayerPrefs.SetInt(GameLevelProgress.currLevel.ToString() + GameLevelProgress.currWorld, 1);

            // Resets the per-level enemy counters for the next level; lives and tank level carry
            // over, unlike clearStats.
            GameLevelProgress.aiCount = 20;
            GameLevelProgress.AIalreadySpawned = 0;
            GameLevelProgress.AIAlive = 0;
            GameLevelProgress.FirstAIDead = 0;
            GameLevelProgress.SecondAIDead = 0;
            GameLevelProgress.ThirdAIDead = 0;
            GameLevelProgress.FourthAIDead = 0;

            Debug.Log("游戏失败GameOver");
            // Calls a GameOver method on the Android activity through the JNI bridge; the using
            // blocks dispose both wrappers.
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    currentActivity.Call("GameOver");
                }
            }

            // Five-second pause so the tally stays visible before moving on.
            yield return new WaitForSeconds(5f);
            GameLevelProgress.currLevel++;
            


            // At level 36 the flags are reset. A score above both the stored high score and 20000
            // clears stats and shows the game-over screen; otherwise the Game scene loads as on
            // any other level.
            if (GameLevelProgress.currLevel == 36){
                PlayerController.permissionActions = true;
                GameLevelProgress.gameOverState = false;
                GameLevelProgress.LevelSelected = false;

                if (GameLevelProgress.score > GameLevelProgress.gameHiScore && GameLevelProgress.score > 20000) {
                    clearStats();
                    GameOverScreen.SetActive(true);
                }
                else {
                    Loading.SetActive(true);
                    yield return new WaitForSeconds(1f);
                    AdManager.Instance.ShowAD();
                    yield return new WaitForSeconds(0.5f);
                    SceneManager.LoadScene("Game");
                }
                
            }

            else {
                Loading.SetActive(true);
                yield return new WaitForSeconds(1f);
                AdManager.Instance.ShowAD();
                yield return new WaitForSeconds(0.5f);
                SceneManager.LoadScene("Game");
            }
            
        }

        else {
            // No lives left: reset lives and counters, then show the game-over screen after the
            // same five seconds.
            clearStats();
            Debug.Log("游戏失败GameOver");
            using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    currentActivity.Call("GameOver");
                }
            }

            yield return new WaitForSeconds(5f);
            GameOverScreen.SetActive(true);
        }



    }

    /// <summary>
    /// Same loading-and-ad sequence as above, but it loads the scene by build index.
    /// </summary>
    IEnumerator ShowLoading(int sceneToLoad) {
        Loading.SetActive(true);
        yield return new WaitForSeconds(1f);
        AdManager.Instance.ShowAD();
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(sceneToLoad);
    }

    /// <summary>
    /// Full run reset: the per-level enemy counters, plus 3 lives and tank level 1.
    /// </summary>
    private void clearStats() {

        GameLevelProgress.aiCount = 20;
        GameLevelProgress.AIalreadySpawned = 0;
        GameLevelProgress.AIAlive = 0;
        GameLevelProgress.FirstAIDead = 0;
        GameLevelProgress.SecondAIDead = 0;
        GameLevelProgress.ThirdAIDead = 0;
        GameLevelProgress.FourthAIDead = 0;
        GameLevelProgress.playerLifes = 3;
        GameLevelProgress.playerTankLevel = 1;
    }
}
