/*
 * Copies the lives and level values into two labels on each physics step, and starts a level from
 * a button whose text is the level number.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterfaceLevelsNDLifes : MonoBehaviour
{
	public Text PlayerLifes, CurrentLevel;
	public MenuNavigate ButtonClicked;
	private void FixedUpdate()
	{
		PlayerLifes.text = GameLevelProgress.playerLifes.ToString();
		CurrentLevel.text = GameLevelProgress.currLevel.ToString();
	}
	public void ButtonClick(Text txt)
	{
		// int.Parse throws a FormatException if the label is not a plain integer.
		GameLevelProgress.currLevel = int.Parse(txt.text);
		GameLevelProgress.LevelSelected = true;
		ButtonClicked.PlayAgainThisLevelYesButton();
	}
}
