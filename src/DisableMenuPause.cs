/*
 * On start, disables the menu and pause buttons and tints the three cartridge images black.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableMenuPause : MonoBehaviour
{
    public Button menuBtn;
    public Button pauseBtn;
    public Image Catrige1;
    public Image Catrige2;
    public Image Catrige3;
    private void Start()
    {
        menuBtn.interactable = false;
        pauseBtn.interactable = false;
        Catrige1.color = Color.black;
        Catrige2.color = Color.black;
        Catrige3.color = Color.black;
    }
}
