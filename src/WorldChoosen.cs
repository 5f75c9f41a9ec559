/*
 * Labels three Text fields from the current world with the same mapping as
 * WaitTillCameraOnCartridge: sndC names the current world, and fstC and trdC name two others.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldChoosen : MonoBehaviour {

    public Text fstC;
    public Text sndC;
    public Text trdC;

    private Color fst;
    private Color snd;
    private Color trd;
    private Color fth;
    private Color ffth;

    void Start() {

        // World "1" puts CLASSIC in the middle, and "2" to "5" put BONUS 2 to BONUS 5 there; an
        // unknown world string changes no label.
        if (GameLevelProgress.currWorld == "1")
        {
            sndC.text = "CLASSIC";
            fstC.text = "BONUS 2";
            trdC.text = "BONUS 3";
        }
        else if (GameLevelProgress.currWorld == "2")
        {
            sndC.text = "BONUS 2";
            fstC.text = "CLASSIC";
            trdC.text = "BONUS 3";
        }
        else if (GameLevelProgress.currWorld == "3")
        {
            sndC.text = "BONUS 3";
            fstC.text = "BONUS 2";
            trdC.text = "BONUS 4";
        }
        else if (GameLevelProgress.currWorld == "4")
        {
            sndC.text = "BONUS 4";
            fstC.text = "BONUS 3";
            trdC.text = "BONUS 5";
        }
        else if (GameLevelProgress.currWorld == "5")
        {
            sndC.text = "BONUS 5";
            fstC.text = "BONUS 3";
            trdC.text = "BONUS 4";
        }
    }


    /// <summary>
    /// Fills the five colour fields with opaque colours whose components are given on a 0–255
    /// scale.
    /// </summary>
    void setColor() {
        
        fst = new Color(255f / 255f, 142f / 255f, 0 / 255f, 255f / 255f); //оранжевый
        snd = new Color(230f / 255f, 5f / 255f, 255f / 255f, 255f / 255f); //сиренево
        trd = new Color(255f / 255f, 0 / 255f, 0 / 255f, 255f / 255f); //красный
        fth = new Color(0 / 255f, 255f / 255f, 0 / 255f, 255f / 255f); //зелен
        ffth = new Color(255f / 255f, 255f / 255f, 0f / 255f, 255f / 255f); //Light yellow
    }
}
