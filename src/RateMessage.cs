/*
 * Yes and No handlers for the rating prompt: Yes records the game as rated, hides the prompt and
 * opens the store page; No, or the Escape key, just hides it.
 */
using UnityEngine;

public class RateMessage : MonoBehaviour {

    public GameObject RateMessageObject;

    public void PushYesButton()
    {
        RateMessageControl.SetRatedStatus();
        RateMessageObject.SetActive(false);
        Application.OpenURL ("market://details?id=com.CalneTixLtd.rtanks");
    }

    public void PushNoButton()
    {
        RateMessageObject.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown (KeyCode.Escape) ) 
        {
            PushNoButton ();
        }
    }
}
