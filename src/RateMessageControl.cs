/*
 * Decides at scene start whether to show the rating prompt, using a launch counter and a rated
 * flag kept in PlayerPrefs. Until the game is rated, the first check in each run adds one to the
 * counter. The prompt appears when the counter read is exactly 3, 10 or 20.
 */
using UnityEngine;

public class RateMessageControl : MonoBehaviour {

    public GameObject RateMessage;
    /// <summary>
    /// Static, so it survives scene reloads and limits the counter to one increase per run of the
    /// app.
    /// </summary>
    public static bool Shown = false;

    void Start()
    {
        CheckRateLoad();
    }

    public static void SetRatedStatus()
    {
        PlayerPrefs.SetInt ("GameIsRated", 1);
    }

    public static void IncreaseGameLaunchCount()
    {
        PlayerPrefs.SetInt ("GameLaunch", PlayerPrefs.GetInt ("GameLaunch") + 1);
    }

    void CheckRateLoad()
    {
        if (GameIsRated() == false) {
            int GamesLaunch = GetGameLaunchCount ();
            // Example: runs one to three store 1, 2 and 3 without a prompt; the fourth run reads
            // 3, shows the prompt and stores 4. Once the counter passes 20, the prompt never shows
            // again.
            switch(GamesLaunch){
                case 3:
                {
                    if(Shown == false)
                    {
                        RateMessage.SetActive(true);
                        IncreaseGameLaunchCount();
                        Shown = true;
                    }
                    break;
                }
                case 10:
                {
                    if(Shown == false)
                    {
                        RateMessage.SetActive(true);
                        IncreaseGameLaunchCount();
                        Shown = true;
                    }
                    break;
                }
                case 20:
                {
                    if(Shown == false)
                    {
                        RateMessage.SetActive(true);
                        IncreaseGameLaunchCount();
                        Shown = true;
                    }
                    break;
                }
                default:
                {
                    if(Shown == false)
                    {                    
                        IncreaseGameLaunchCount();
                        Shown = true;
                    }
                    break;
                }
            }
        }
    }

    int GetGameLaunchCount()
    {
        return PlayerPrefs.GetInt("GameLaunch");
    }

    bool GameIsRated()
    {
        bool GameIsRated = false;
        if (PlayerPrefs.GetInt("GameIsRated") == 1) {
            GameIsRated = true;
        }
        return GameIsRated;
    }
}
