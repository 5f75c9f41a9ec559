using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the stand-in's reset, with the scripts' static state back at its start values
/// and the example's scenes registered.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset();
		GameLevelProgress.playerLifes = 3;
		GameLevelProgress.playerTankLevel = 1;
		GameLevelProgress.gameOverState = false;
		GameLevelProgress.HiScore = 20000;
		GameLevelProgress.currLevel = 1;
		GameLevelProgress.currWorld = null;
		GameLevelProgress.lastWorld = null;
		GameLevelProgress.score = 0;
		GameLevelProgress.AIalreadySpawned = 0;
		GameLevelProgress.aiCount = 20;
		GameLevelProgress.AIAlive = 0;
		GameLevelProgress.FirstAIDead = GameLevelProgress.SecondAIDead = GameLevelProgress.ThirdAIDead = GameLevelProgress.FourthAIDead = 0;
		GameLevelProgress.LevelSelected = false;
		GameLevelProgress.WordSelected = false;
		GameLevelProgress.passedLevels = GameLevelProgress.passedLevelsPrefs = 0;
		GameLevelProgress.timeStop = false;
		GameLevelProgress.gameHiScore = 0;
		GameLevelProgress.RandomPermission = true;
		Map.allObject.Clear();
		Map.spawnObjects.Clear();
		SpawnManager.tanks.Clear();
		InterfaceAI.InterfaceAIList.Clear();
		AIMovement.bullets.Clear();
		AIMovement.sadasd.Clear();
		AIMovement.moving = false;
		AITrigger.blowList.Clear();
		BonusesManager.bonusSpawned.Clear();
		BaseManager.baseTexture.Clear();
		BonusesTrigger.OnBonusPickedUp = null;
		BulletController.BulletsFromPlayer = 0;
		RateMessageControl.Shown = false;
		InitializeMenu.fstLogged = false;
		InitializeMenu.currScore = 0;
		InitializeMenu.Aspect = 16f / 9f;
		MenuNavigate.currLevelSelected = 1;
		CartridgeMove.currCartridge = 1;
		Localisation.CurrentLanguage = Languages.English;
		Random.InitState(1);
		Scenes.Register();
	}

	/// <summary>Loads a scene and runs the frames in which its Starts, and those of what they turn on, run.</summary>
	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		for (int i = 0; i < 3; i++)
			Engine.Frame();
	}
}
