/*
 * Play button handler that only asks AdManager to show an ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public void PushPlay()
    {
        AdManager.Instance.ShowAD();
    }
}
