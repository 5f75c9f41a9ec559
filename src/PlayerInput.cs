/*
 * Turns on-screen fire button presses into shots. PressButton raises the static OnPlayerInput
 * event, which PlayerController listens to, and also fires the tank's WeaponController directly.
 * The tank is found by the name of its spawned prefab clone; Update caches its WeaponController
 * and Fire1 presses refresh it. Which pressed-button graphic is shown, small or big, depends on
 * the saved Buttons setting being "00", and the UnClick methods hide the same one.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    public delegate void Input(string buttonName);
    public static event Input OnPlayerInput;

    public GameObject ButtonFireClicked;
    public GameObject ButtonFireClicked2;
    public GameObject BigButtonFireClicked;
    public GameObject BigButtonFireClicked2;
    WeaponController wC;

    public void Start()
    {
    }
    void Update()
    {
        // Keeps retrying each frame until the tank exists, so wC is ready for Fire2 presses, which
        // do not look it up themselves.
        if (wC == null)
        {
            GameObject playerTank = GameObject.Find("PlayerFirstTankPrefab(Clone)");
            if (playerTank != null)
            {
                wC = playerTank.GetComponent<WeaponController>();
            }
        }
    }

    public void PressButton(string buttonName)
    {
        // Skipped when nothing has subscribed, such as while the tank is inactive.
        if (OnPlayerInput != null)
        {
            OnPlayerInput(buttonName);
        }
        if(buttonName == "Fire1")
        {
            // The weapon is looked up on every press, so a press before Update has cached it, or
            // with no tank in the scene, does not call Fire on nothing.
            GameObject playerTank = GameObject.Find("PlayerFirstTankPrefab(Clone)");
            if(playerTank != null)
            {
                wC = playerTank.GetComponent<WeaponController>();
            }
            if(playerTank != null && wC == null)
            {
                // A tank without a WeaponController gets one added here before firing.
                wC = playerTank.AddComponent<WeaponController>();
            }
            if (PlayerPrefs.GetString("Buttons") == "00")
            {
                ButtonFireClicked.SetActive(true);
            }
            else
            {
                BigButtonFireClicked.SetActive(true);
            }
            if (wC != null)
            {
                wC.Fire();
            }
        }
        else
        {
            if (PlayerPrefs.GetString("Buttons") == "00")
            {
                ButtonFireClicked2.SetActive(true);
            }
            else
            {
                BigButtonFireClicked2.SetActive(true);
            }
            if (wC != null)
            {
                wC.Fire();
            }
        }
    }

    /// <summary>
    /// Does the Fire1 half of PressButton without raising OnPlayerInput.
    /// </summary>
    void Fire1()
    {
        GameObject playerTank = GameObject.Find("PlayerFirstTankPrefab(Clone)");
        if (playerTank != null)
        {
            wC = playerTank.GetComponent<WeaponController>();
        }
        if (playerTank != null && wC == null)
        {
            wC = playerTank.AddComponent<WeaponController>();
        }
        if (PlayerPrefs.GetString("Buttons") == "00")
        {
            ButtonFireClicked.SetActive(true);
        }
        else
        {
            BigButtonFireClicked.SetActive(true);
        }
        if (wC != null)
        {
            wC.Fire();
        }
    }

    /// <summary>
    /// Reads the same Buttons setting as the press, so the graphic that was shown is the one
    /// hidden.
    /// </summary>
    public void UnClickFire1()
    {
        if (PlayerPrefs.GetString("Buttons") == "00")
        {
            ButtonFireClicked.SetActive(false);
        }
        else
        {
            BigButtonFireClicked.SetActive(false);
        }
    }

    /// <summary>
    /// Does the Fire2 half of PressButton, relying on the wC cached earlier.
    /// </summary>
    void Fire2()
    {
        if (PlayerPrefs.GetString("Buttons") == "00")
        {
            ButtonFireClicked2.SetActive(true);
        }
        else
        {
            BigButtonFireClicked2.SetActive(true);
        }
        if (wC != null)
        {
            wC.Fire();
        }
    }

    public void UnClick()
    {
        if (PlayerPrefs.GetString("Buttons") == "00")
        {
            ButtonFireClicked2.SetActive(false);
        }
        else
        {
            BigButtonFireClicked2.SetActive(false);
        }
    }
}
