using System;
using System.IO;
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
		AIMovement.debugLabels.Clear();
		AIMovement.moving = false;
		AITrigger.blowList.Clear();
		BonusesManager.bonusSpawned.Clear();
		BaseManager.baseWalls.Clear();
		BonusesTrigger.OnBonusPickedUp = null;
		BulletController.BulletsFromPlayer = 0;
		RateMessageControl.Shown = false;
		InitializeMenu.fstLogged = false;
		InitializeMenu.currScore = 0;
		InitializeMenu.Aspect = 16f / 9f;
		MenuNavigate.currLevelSelected = 1;
		CartridgeMove.currCartridge = 1;
		Localisation.CurrentLanguage = Languages.English;
		UnityEngine.Random.InitState(1);
		Scenes.Register();
	}

	/// <summary>Loads a scene and runs the frames in which its Starts, and those of what they turn on, run.</summary>
	protected static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		for (int i = 0; i < 3; i++)
			Engine.Frame();
	}

	/// <summary>Plays a level from the level picker's choice until the tank's spawn animation is over.</summary>
	protected static GameObject PlayLevel(string world = "1", int level = 1)
	{
		GameLevelProgress.currWorld = world;
		GameLevelProgress.currLevel = level;
		GameLevelProgress.WordSelected = GameLevelProgress.LevelSelected = true;
		Load("Game");
		Engine.Run(3.2f);
		return GameObject.Find("PlayerFirstTankPrefab(Clone)");
	}

	/// <summary>Runs until the first enemy tank is turned on.</summary>
	protected static GameObject FirstEnemy()
	{
		for (int i = 0; i < 600 && GameLevelProgress.AIalreadySpawned == 0; i++)
			Engine.Frame();
		return SpawnManager.tanks[0];
	}

	/// <summary>A bullet as the guns pool them, placed and turned, fired by the player or by an enemy.</summary>
	protected static GameObject Shot(float x, float y, float angle, bool fromPlayer)
	{
		var bullet = UnityEngine.Object.Instantiate(Scenes.Bullet, new Vector3(x, y, 0f), Quaternion.Euler(0f, 0f, angle));
		bullet.GetComponent<BulletController>().AIOwner = !fromPlayer;
		bullet.GetComponent<BulletController>().playerOwner = fromPlayer;
		return bullet;
	}

	/// <summary>What the game printed (ads asked for, quit, Android calls) while the action ran.</summary>
	protected static string Printed(Action action)
	{
		var saved = Console.Out;
		var writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(saved);
		}
		return writer.ToString();
	}
}
