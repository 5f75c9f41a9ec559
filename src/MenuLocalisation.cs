/*
 * Fills the menu's text fields at startup. Most labels come from Localisation.GetString by key.
 * The rating prompt is hard-coded instead: one text set for Russian, Belarusian or Ukrainian
 * system languages and an English set for every other language.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLocalisation : MonoBehaviour
{
    public Text Passed;
    public Text Score;
    public Text ChooseCartridge;
    
    public Text closeGame;
    public Text Yes;
    public Text No;

    [Header("RateMassage")] 
    public Text RateMenu;
    public Text YesBtn;
    public Text NoBtn;

    void Start()
    {
        closeGame.text = Localisation.GetString("CloseGame");
        Yes.text = Localisation.GetString("Yes");
        No.text = Localisation.GetString("No");

        // The rating prompt follows the device language here rather than going through
        // Localisation.
        if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Belarusian || Application.systemLanguage == SystemLanguage.Ukrainian)
        {
            YesBtn.text = "Оценить";
            NoBtn.text = "Закрыть";
            RateMenu.text = "Понравилась игра? Напишите отзыв и поставьте хорошую оценку!";
        }
        else
        {
            YesBtn.text = "Rate";
            NoBtn.text = "Close";
            RateMenu.text = "Enjoying the game? How about giving us a positive review?";
        }
        
        Passed.text = Localisation.GetString("Passed");
        Score.text = Localisation.GetString("Score");
        ChooseCartridge.text = Localisation.GetString("SelectCartridge");
    }
}
