using UnityEngine;
using Xunit;

/// <summary>One short test for each job the scripts offer, started where the user or Unity would start it.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void RatePromptShowsAtTheThirdLaunchOnly()
	{
		PlayerPrefs.SetInt("GameLaunch", 2);
		Load("Game");
		Assert.False(Scenes.Get("RatePrompt").activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("GameLaunch"));

		RateMessageControl.Shown = false;
		Load("Game");
		Assert.True(Scenes.Get("RatePrompt").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
