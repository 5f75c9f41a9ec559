/*
 * Zeroes the saved Korablik and Pistolet flags when the scene starts and whenever Reset is called.
 */
using UnityEngine;

public class ResetBonuses : MonoBehaviour
{
    void Start()
    {
        PlayerPrefs.SetInt("Korablik", 0);
        PlayerPrefs.SetInt("Pistolet", 0);
    }

    public void Reset()
    {
        PlayerPrefs.SetInt("Korablik", 0);
        PlayerPrefs.SetInt("Pistolet", 0);
    }
}
