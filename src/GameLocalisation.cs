/*
 * Fills the in-game menu's texts with localised strings, including the name of the current world
 * and the big-buttons setting. If the world is "0", meaning the game-over path replaced it, the
 * world saved in `lastWorld` is restored first.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLocalisation : MonoBehaviour
{
    public Text Menu;
    public Text Continue;
    public Text PlayAgain;
    public Text SelectLevel;
    public Text Sound;
    public Text bigButtons;
    public Text CloseGame;
    public Text currWorld;
    public Text changeWorld;
    public Text AreUSure;
    public Text Yes;
    public Text No;

    public Text YesPlayAgain;
    public Text NoPlayAgain;
    public Text PlayAgainSure;

    [SerializeField] private Text[] wordsText;
    // Start is called before the first frame update
    void Start()
    {
        // `wordsText` must hold at least five entries, one for each world name in order.
        wordsText[0].text = Localisation.GetString("ClassicLevels");
        wordsText[1].text = Localisation.GetString("Bonus1");
        wordsText[2].text = Localisation.GetString("Bonus2");
        wordsText[3].text = Localisation.GetString("Bonus3");
        wordsText[4].text = Localisation.GetString("Bonus4");

        // `noAdsCor` writes "0" after saving the real world in `lastWorld`, so this puts the real
        // world back before its name is looked up.
        if(GameLevelProgress.currWorld == "0")
        {
            GameLevelProgress.currWorld = GameLevelProgress.lastWorld;
        }

        // Worlds "1" to "5" map to the classic levels and the four bonus worlds. Any other value
        // leaves `currWorld`'s text as it was.
        if(GameLevelProgress.currWorld == "1")
        {
            currWorld.text = Localisation.GetString("ClassicLevels");
        }
        else
        if (GameLevelProgress.currWorld == "2")
        {
            currWorld.text = Localisation.GetString("Bonus1");
        }
        else
        if (GameLevelProgress.currWorld == "3")
        {
            currWorld.text = Localisation.GetString("Bonus2");
        }
        if (GameLevelProgress.currWorld == "4")
        {
            currWorld.text = Localisation.GetString("Bonus3");
        }
        if (GameLevelProgress.currWorld == "5")
        {
            currWorld.text = Localisation.GetString("Bonus4");
        }



        Menu.text = Localisation.GetString("Menu");
        Continue.text = Localisation.GetString("Resume");
        PlayAgain.text = Localisation.GetString("PlayAgain");
        SelectLevel.text = Localisation.GetString("SelectLevel");
        CloseGame.text = Localisation.GetString("CloseGame");
        changeWorld.text = Localisation.GetString("SelectAnotherWorld");
        AreUSure.text = Localisation.GetString("ExitToMenu");
        Yes.text = Localisation.GetString("Yes");
        No.text = Localisation.GetString("No");
        // Reuses the "PlayAgain" string with a question mark added to form the confirmation
        // prompt.
        PlayAgainSure.text = Localisation.GetString("PlayAgain")+"?";
        YesPlayAgain.text = Localisation.GetString("Yes");
        NoPlayAgain.text = Localisation.GetString("No");

        // Any stored value other than "00", including a missing key, shows "On" and saves "01", so
        // the setting defaults to on.
        if (PlayerPrefs.GetString("Buttons") == "00")
        {
            bigButtons.text = Localisation.GetString("bigButtons") + ": " + Localisation.GetString("Off");
        }
        else
        {
            bigButtons.text = Localisation.GetString("bigButtons") + ": " + Localisation.GetString("On");
            PlayerPrefs.SetString("Buttons", "01");
        }
    }
}
