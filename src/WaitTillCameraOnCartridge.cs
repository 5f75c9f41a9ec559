/*
 * Prepares the cartridge view. It labels three Text fields by the current world and switches from
 * the main camera to the cartridge camera. It then turns on the cartridge object and, shortly
 * after, its animator.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WaitTillCameraOnCartridge : MonoBehaviour {

    public Text frstC;
    public Text scndC;
    public Text thrdC;

    private Color fst;
    private Color snd;
    private Color trd;
    private Color fth;
    private Color ffth;

    public GameObject ScriptCartridge;
    public GameObject AnimatorGameObject;
    public GameObject mainCam;
    public GameObject CartridgeCam;


    public Pause scriptPause;


    void Start() {
        setColor();

        // Unpauses through the Pause script before the cartridge sequence starts.
        scriptPause.UnPause();
        // The middle label names the current world ("1" is CLASSIC, "2" to "5" are BONUS 2 to 5)
        // and the outer two name others. Any other world string leaves the labels as they are.
        if (GameLevelProgress.currWorld == "1")
        {
            frstC.text = "BONUS 2";
            scndC.text = "CLASSIC";
            thrdC.text = "BONUS 3";
            
        }
        else if (GameLevelProgress.currWorld == "2")
        {
            frstC.text = "CLASSIC";
            scndC.text = "BONUS 2";
            thrdC.text = "BONUS 3";
           
        }
        else if (GameLevelProgress.currWorld == "3")
        {
            frstC.text = "BONUS 2";
            scndC.text = "BONUS 3";
            thrdC.text = "BONUS 4";
           
        }
        else if (GameLevelProgress.currWorld == "4")
        {
            frstC.text = "BONUS 3";
            scndC.text = "BONUS 4";
            thrdC.text = "BONUS 5";
           
        }
        else if (GameLevelProgress.currWorld == "5")
        {
            frstC.text = "BONUS 3";
            scndC.text = "BONUS 5";
            thrdC.text = "BONUS 4";
            
        }


     

        mainCam.SetActive(false);
        CartridgeCam.SetActive(true);
        StartCoroutine(WaitTillStart());
    }

    /// <summary>
    /// Builds five opaque colours from 0–255 components divided by 255.
    /// </summary>
    void setColor()
    {
        fst = new Color(255f / 255f, 142f / 255f, 0 / 255f, 255f / 255f); //оранжевый
        snd = new Color(230f / 255f, 5f / 255f, 255f / 255f, 255f / 255f); //сиренево
        trd = new Color(255f / 255f, 0 / 255f, 0 / 255f, 255f / 255f); //красный
        fth = new Color(0 / 255f, 255f / 255f, 0 / 255f, 255f / 255f); //зелен
        ffth = new Color(255f / 255f, 255f / 255f, 0f / 255f, 255f / 255f); //Light yellow
    }


    /// <summary>
    /// 0.5 s after Start the cartridge object turns on, and 0.2 s later its animator is enabled.
    /// </summary>
    IEnumerator WaitTillStart() {
        yield return new WaitForSeconds(0.5f);

        ScriptCartridge.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        AnimatorGameObject.GetComponent<Animator>().enabled = true;
    }
}
