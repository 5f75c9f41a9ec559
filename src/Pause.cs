/*
 * Holds the game's pause state. PauseMethod freezes time, pauses the audio listener, blocks player
 * actions and shows the pause sprite and the pressed pause image for the saved layout; UnPause
 * reverses each step. MenuNavigate reads paused to avoid pausing twice.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    public bool paused = false;

    public AudioSource soundPause;

    public AudioSource gameStart;

    public GameObject pauseSprite;

    public GameObject pauseButtonClicked;

    public GameObject BigPauseButtonClicked;

    /// <summary>
    /// Toggles pause; the ad is shown only when pausing.
    /// </summary>
    public void ButtonClicked()
    {
        if (!paused)
        {
            PauseMethod();
            AdManager.Instance.ShowAD();
        }
        else if (paused)
        {
            UnPause();
        }
    }

    public void PauseMethod()
    {
        if (PlayerPrefs.GetString("Vibro") == "01")
        {
            Handheld.Vibrate();
        }

        if (PlayerPrefs.GetString("Buttons") == "00")
            pauseButtonClicked.SetActive(true);
        else
            BigPauseButtonClicked.SetActive(true);
        PlayerController.permissionActions = false;
        AudioListener.pause = true;
        // The pause sound plays only when audio is not muted, and ignoreListenerPause lets it play
        // even though the listener was just paused.
        if (AudioListener.volume != 0)
        {
            soundPause.ignoreListenerPause = true;
            soundPause.Play();
        }
        Time.timeScale = 0f;
        paused = true;
        pauseSprite.SetActive(true);
    }

    public void UnPause()
    {
        // Volume is restored unless Sound is "00" (off), because focus loss set it to 0.
        if (PlayerPrefs.GetString("Sound") != "00")
        {
            AudioListener.volume = 1f;
        }
        if (PlayerPrefs.GetString("Buttons") == "00")
            pauseButtonClicked.SetActive(false);
        else
            BigPauseButtonClicked.SetActive(false);
        paused = false;
        Input.ResetInputAxes();
        Time.timeScale = 1f;
        PlayerController.permissionActions = true;
        AudioListener.pause = false;
        pauseSprite.SetActive(false);
    }
}
