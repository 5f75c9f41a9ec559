/*
 * Checks the rules under the game's jobs one branch at a time. These cover how the level loader
 * turns a picture into map codes, how the enemy flood fill weights cells, which bullets pass or
 * break which blocks and how bonuses act for the player and for enemies. It also checks the number
 * tables for score tallies, hiscore saving, the passed share and camera size. Small helpers build
 * a loader from chosen block prefabs, read the private SetWeight coroutine's map by reflection,
 * play out a score screen with given kill counts and drop a bonus on a tank. The tests rely on the
 * shared static state in GameLevelProgress and Map, and most end by requiring that no script
 * threw.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Faults in the rules and branches the jobs rest on.</summary>
public class RuleTests : GameTest
{
	/// <summary>
	/// Builds a Loader over every block prefab except those whose mapId is listed, so the colour of
	/// a left-out block has no block to become.
	/// </summary>
	static Loader NewLoader(params int[] leaveOut)
	{
		var loader = new GameObject("Loader").AddComponent<Loader>();
		loader.blocks = Scenes.Blocks.Where(b => !leaveOut.Contains(b.mapId)).ToList();
		return loader;
	}

	[Fact]
	public void LoaderReadsEachWorldsPictureAndUnknownColoursAsEmpty()
	{
		var loader = NewLoader();
		// Level 1 of each world gives these codes at rows 23 and 18 of column 2, and world "9"
		// reads the same as world "1".
		foreach (var (world, top, middle) in new[] { ("1", 1, 0), ("2", 2, 0), ("3", 2, 6), ("4", 6, 0), ("5", 2, 1), ("9", 1, 0) })
		{
			GameLevelProgress.currWorld = world;
			Assert.Equal(top, loader.GetLevelMap(1)[23, 2]);
			Assert.Equal(middle, loader.GetLevelMap(1)[18, 2]);
		}

		// Code 4 marks the player's start at column 8, row 1, and not the cell beside it. Leaving
		// out block 7 turns its cells into 0, and level 999 reads as all 0.
		GameLevelProgress.currWorld = "1";
		var map = loader.GetLevelMap(1);
		Assert.Equal(4, map[1, 8]);
		Assert.Equal(0, map[1, 9]);
		Assert.Equal(0, NewLoader(7).GetLevelMap(1)[10, 2]);
		Assert.All(loader.GetLevelMap(999).Cast<int>(), code => Assert.Equal(0, code));
	}

	/// <summary>The distance map SetWeight builds from the start cell to the target, read before it hands it to MoveAI.</summary>
	static int[,] Fill(int startX, int startY, int targetX, int targetY)
	{
		// Invokes the private coroutine on the first enemy prefab's AIMovement and runs it to its
		// first yield. The enumerator's only int[,] field then holds the weights.
		var fill = (IEnumerator)typeof(AIMovement).GetMethod("SetWeight", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Scenes.Enemies[0].GetComponent<AIMovement>(), new object[] { startX, startY, targetX, targetY });
		fill.MoveNext();
		return (int[,])fill.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Single(f => f.FieldType == typeof(int[,])).GetValue(fill);
	}

	[Fact]
	public void FloodFillKeepsTheTargetsWeightsAndOtherTanksBlocked()
	{
		// Base cells of code 5 fill rows 0 to 2, columns 11 to 13. Two tanks each mark 3 at their
		// own cell and 11 on the cells to the right, below and diagonally below-right.
		Map.mapWidth = Map.mapHeight = 26;
		Map.map = new int[26, 26];
		for (int y = 0; y < 3; y++)
			for (int x = 11; x < 14; x++)
				Map.map[y, x] = 5;
		foreach (var (x, y) in new[] { (2, 20), (20, 20) })
		{
			Map.map[y, x] = 3;
			Map.map[y, x + 1] = Map.map[y - 1, x] = Map.map[y - 1, x + 1] = 11;
		}
		// The fill runs from column 2, row 20 toward column 8, row 1. The target weighs 0 and its
		// neighbour 1, the start cell is reached, and the other tank's cells stay at -2.
		var weights = Fill(2, 20, 8, 1);
		Assert.Equal(0, weights[1, 8]);
		Assert.Equal(1, weights[1, 9]);
		Assert.True(weights[20, 2] > 0);
		Assert.Equal(-2, weights[19, 20]);
		Assert.Equal(-2, weights[19, 21]);
	}

	[Fact]
	public void FloodFillLeadsAnEnemyAroundAWallToTheBase()
	{
		// No level is loaded, so the player tank, its cell and two tagged sound objects are made
		// by hand.
		var player = new GameObject("Tank");
		player.tag = "Player";
		player.transform.position = new Vector3(256f, 32f, 0f);
		PlayerController.playerX = 8;
		PlayerController.playerY = 1;
		new GameObject("Sound - SMove", typeof(AudioSource)).tag = "SMove";
		new GameObject("Sound - SpawnBonus", typeof(AudioSource)).tag = "SoundSpawnBonus";
		Map.mapWidth = Map.mapHeight = 26;
		Map.map = new int[26, 26];
		// A wall of code 2 along row 12, columns 0 to 19, leaves a way round only at column 20 or
		// beyond. The enemy starts at (64, 640), which is column 2, row 20.
		for (int x = 0; x < 20; x++)
			Map.map[12, x] = 2;
		var enemy = Object.Instantiate(Scenes.Enemies[0], new Vector3(64f, 640f, 0f), Quaternion.identity);
		var at = enemy.GetComponent<AITrigger>();
		int rightmost = 0;
		// Runs 3600 frames, a minute at 60 frames a second, and keeps the rightmost column the
		// tank reached.
		for (int i = 0; i < 60 * 60; i++)
		{
			Engine.Frame();
			rightmost = System.Math.Max(rightmost, at.thisX);
		}
		Assert.True(rightmost >= 20);
		Assert.Equal(AIMovement.states.targetBase, enemy.GetComponent<AIMovement>().AIState);
		// The enemy ends up targeting the base near the player's cell, within columns 6 to 10 and
		// rows 1 to 4.
		Assert.InRange(at.thisX, 6, 10);
		Assert.InRange(at.thisY, 1, 4);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void EnemyBulletsPassEnemiesAndPlayerBulletsPassThePlayer()
	{
		var tank = PlayLevel();
		// A player bullet fired through the player's own centre flies on and costs no life, and an
		// enemy bullet fired through an enemy likewise does no harm.
		var ownShot = Shot(tank.transform.position.x + 32f, tank.transform.position.y, 0f, true);
		Engine.Run(0.05f);
		Assert.True(ownShot.activeSelf);
		Assert.Equal(3, GameLevelProgress.playerLifes);

		var enemy = FirstEnemy();
		Engine.Run(1.1f);
		var enemyShot = Shot(enemy.transform.position.x + 32f, enemy.transform.position.y, 0f, false);
		Engine.Run(0.03f);
		Assert.True(enemyShot.activeSelf);
		Assert.Equal(1, enemy.GetComponent<AITrigger>().health);

		// Two bullets meeting head on, one from each side, remove each other.
		var a = Shot(400f, 560f, 0f, true);
		var b = Shot(400f, 600f, 180f, false);
		Engine.Run(0.1f);
		Assert.False(a.activeSelf);
		Assert.False(b.activeSelf);

		// A shot heading at 270 degrees from x = 825 hits the border and plays the steel-hit
		// sound.
		var border = Shot(825f, 400f, 270f, false);
		Engine.Run(0.05f);
		Assert.False(border.activeSelf);
		Assert.True(GameObject.FindGameObjectWithTag("InvulBrickHitted").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void SteelBreaksOnlyForAPlayerBulletAtTankLevelFour()
	{
		PlayLevel();
		// The steel blocks at columns 0 and 24 of row 18.
		var left = Map.allObject.First(o => o.name == "Steel(Clone)" && o.GetComponent<Block>().blockX == 0 && o.GetComponent<Block>().blockY == 18);
		var right = Map.allObject.First(o => o.name == "Steel(Clone)" && o.GetComponent<Block>().blockX == 24 && o.GetComponent<Block>().blockY == 18);
		// At tank level 1, a player bullet stops on steel and leaves all four of its parts.
		var shot = Shot(8f, 584f, 0f, true);
		Engine.Run(0.03f);
		Assert.False(shot.activeSelf);
		Assert.Equal(4, left.GetComponent<Wall>().parts.Count(p => p.gameObject.activeSelf));
		Assert.True(GameObject.FindGameObjectWithTag("InvulBrickHitted").GetComponent<AudioSource>().isPlaying);

		// At tank level 4, an enemy bullet still leaves the steel as code 2, but a player bullet
		// removes the whole block and clears its cell.
		GameLevelProgress.playerTankLevel = 4;
		Shot(776f, 584f, 0f, false);
		Engine.Run(0.03f);
		Assert.True(right.activeSelf);
		Assert.Equal(2, Map.map[18, 24]);
		Shot(8f, 584f, 0f, true);
		Engine.Run(0.03f);
		Assert.False(left.activeSelf);
		Assert.Equal(0, Map.map[18, 0]);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void BulletsCrossWaterAndWoodButAPistolBulletBreaksWood()
	{
		var tank = PlayLevel();
		// Shots over water at column 2, row 10 and over wood at column 4, row 16 fly on.
		var overWater = Shot(80f, 336f, 0f, true);
		var overWood = Shot(144f, 528f, 0f, true);
		Engine.Run(0.05f);
		Assert.True(overWater.activeSelf);
		Assert.True(overWood.activeSelf);

		var wood = Map.allObject.First(o => o.GetComponent<Block>().mapId == 6 && o.GetComponent<Block>().blockX == 4 && o.GetComponent<Block>().blockY == 15);
		// With the pistol bonus on, an enemy shot leaves the wood but a player shot destroys it.
		tank.GetComponent<PistoletBonus>().pistoleteOn = true;
		Shot(144f, 496f, 0f, false);
		Engine.Run(0.05f);
		Assert.True(wood != null);
		Shot(144f, 496f, 0f, true);
		Engine.Run(0.05f);
		Assert.True(wood == null);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void BoatTakesTheHitInsteadOfTheTank()
	{
		var tank = PlayLevel();
		var enemy = FirstEnemy();
		Engine.Run(2f);
		// The boat bonus goes to the player only. It starts the boat's shield and sets the
		// Korablik flag.
		Object.Instantiate(Scenes.Bonuses[(int)BonusesTrigger.Types.Bonus_Korablik], tank.transform.position, Quaternion.identity);
		Engine.Run(0.05f);
		var boat = tank.transform.GetChild(6).GetComponent<KorablikBonus>();
		Assert.True(boat.korablikOn);
		Assert.False(enemy.transform.GetChild(1).GetComponent<KorablikBonus>().korablikOn);
		Assert.True(boat.KBS.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Korablik"));
		Assert.True(tank.GetComponent<PlayerController>().invul);

		// With invulnerability cleared by hand, the first hit sinks the boat but keeps all lives,
		// and the water cell stays code 7. The second hit costs a life.
		tank.GetComponent<PlayerController>().invul = false;
		Shot(tank.transform.position.x + 32f, tank.transform.position.y, 180f, false);
		Engine.Run(0.05f);
		Assert.Equal(3, GameLevelProgress.playerLifes);
		Assert.False(boat.KBS.enabled);
		Assert.False(boat.korablikOn);
		Assert.Equal(7, Map.map[10, 2]);

		Shot(tank.transform.position.x + 32f, tank.transform.position.y, 180f, false);
		Engine.Run(0.05f);
		Assert.Equal(2, GameLevelProgress.playerLifes);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void EscalatorCarriesTheTankOnAndGivesControlBack()
	{
		var tank = PlayLevel();
		// Marks the tank's start cell, column 8, row 1, with escalator code 8 in the player's map,
		// and one frame of up input engages the escalator.
		Map.mapFPlayer[1, 8] = 8;
		Engine.SetAxis("Vertical", 1f);
		Engine.Frame();
		Engine.SetAxis("Vertical", 0f);
		var controller = tank.GetComponent<PlayerController>();
		Assert.True(controller.escalator);
		Engine.Frame();
		// The player cannot act while being carried. Within 2 s control returns, with the tank
		// aligned to a row between 2 and 5.
		Assert.False(PlayerController.permissionActions);
		Engine.Run(2f);
		Assert.False(controller.escalator);
		Assert.True(PlayerController.permissionActions);
		Assert.InRange(PlayerController.playerY, 2, 5);
		Assert.Equal(PlayerController.playerY * 32f, tank.transform.position.y);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void DroppedBonusIsNeverTheSameAsTheLastOne()
	{
		PlayLevel();
		// Forty drops from the first enemy's spawner: no two in a row share a name, more than four
		// kinds appear, and each drop except the last sits parked at x = 5000.
		var spawner = FirstEnemy().GetComponent<BonusesSpawn>();
		Engine.Frame();
		for (int i = 0; i < 40; i++)
			spawner.BonusMethod();
		var names = BonusesManager.bonusSpawned.Select(b => b.name).ToList();
		Assert.Equal(40, names.Count);
		Assert.All(names.Zip(names.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
		Assert.True(names.Distinct().Count() > 4);
		Assert.All(BonusesManager.bonusSpawned.Take(39), b => Assert.Equal(5000f, b.transform.position.x));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	/// <summary>
	/// Sets the level, world and kill counts, then shows the score screen and gives it 5 s to
	/// tally.
	/// </summary>
	static void ScoreScreen(int level, string world, int first, int second, int third, int fourth)
	{
		Load("Game");
		GameLevelProgress.currLevel = level;
		GameLevelProgress.currWorld = world;
		GameLevelProgress.FirstAIDead = first;
		GameLevelProgress.SecondAIDead = second;
		GameLevelProgress.ThirdAIDead = third;
		GameLevelProgress.FourthAIDead = fourth;
		Scenes.Get("ScoreScreen").SetActive(true);
		Engine.Run(5f);
	}

	[Fact]
	public void ScoreScreenTalliesKillsAndSavesTheLevelKeyOnce()
	{
		// For level 7 of world "2" with 3, 0, 1 and 2 kills, a kill is worth 100, 200, 300 and 400
		// by type, making 6 kills in all. Key "72" is saved and the kill counts are reset.
		ScoreScreen(7, "2", 3, 0, 1, 2);
		Assert.Equal(new[] { "3", "0", "1", "2", "6" }, new[] { "FirstAIDead", "SecondAIDead", "ThirdAIDead", "FourthAIDead", "AllAIDead" }.Select(n => Scenes.Get<Text>(n + " Text").text));
		Assert.Equal(new[] { "300", "0", "300", "800" }, new[] { "FirstAIPoints", "SecondAIPoints", "ThirdAIPoints", "FourthAIPoints" }.Select(n => Scenes.Get<Text>(n).text));
		Assert.Equal(1, PlayerPrefs.GetInt("72"));
		Assert.Equal(1, GameLevelProgress.passedLevels);
		Assert.Equal(0, GameLevelProgress.FirstAIDead);

		// Passing the same level again does not add to passedLevels, but a new level, level 8,
		// brings PassedLevelsInt to 2.
		ScoreScreen(7, "2", 1, 0, 0, 0);
		Assert.Equal(1, GameLevelProgress.passedLevels);
		ScoreScreen(8, "2", 1, 0, 0, 0);
		Assert.Equal(2, PlayerPrefs.GetInt("PassedLevelsInt"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void LevelThirtyFiveEndsTheRunAtThePicker()
	{
		GameLevelProgress.WordSelected = true;
		// After level 35 the next level is 36, LevelSelected is cleared, and the next load shows
		// the picker.
		ScoreScreen(35, "1", 0, 0, 0, 0);
		GameLevelProgress.LevelSelected = true;
		Engine.Run(2f);
		Assert.Equal(36, GameLevelProgress.currLevel);
		Assert.False(GameLevelProgress.LevelSelected);
		Load("Game");
		Assert.True(Scenes.Get("LevelPicker").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void HiScoreIsSavedOnlyAboveTheRecordAndAbove20000()
	{
		// A score is saved only when it is above both the record and 20000. So 15000 leaves 0,
		// 30000 leaves the record of 40000, and 20001 over a record of 20000 is saved.
		foreach (var (score, record, saved) in new[] { (15000, 0, 0), (30000, 40000, 40000), (20001, 20000, 20001) })
		{
			Load("Game");
			GameLevelProgress.score = score;
			GameLevelProgress.gameHiScore = record;
			PlayerPrefs.SetInt("HiScore", record);
			Scenes.Get("GameOverScreen").SetActive(true);
			Engine.Run(0.1f);
			Assert.Equal(saved, PlayerPrefs.GetInt("HiScore"));
		}
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void PassedShareIsCutToFourCharacters()
	{
		// The passed share is passed ÷ 175 × 100 cut to four characters: 1 gives 0.571…, shown as
		// "0.57"; 10 gives "5.71"; 35 gives "20"; 175 gives "100".
		foreach (var (passed, text) in new[] { (0, "0%"), (1, "0.57%"), (10, "5.71%"), (35, "20%"), (175, "100%") })
		{
			InitializeMenu.fstLogged = false;
			PlayerPrefs.SetInt("PassedLevelsInt", passed);
			Load("Game");
			Assert.Equal(text, Scenes.Get<Text>("PassedPercent").text);
		}
	}

	[Fact]
	public void CameraSizeTableByAspect()
	{
		// Each aspect maps to its own size; 2:1 and 1:1 both give 450, as 16:9 does.
		foreach (var (aspect, size) in new[] { (3f / 2f, 540f), (16f / 10f, 500f), (2f, 450f), (4f / 3f, 610f), (1.68f, 480f), (1f, 450f) })
		{
			InitializeMenu.Aspect = aspect;
			Load("Game");
			Assert.Equal(size, Scenes.Get<Camera>("Main Camera").orthographicSize);
		}
	}

	/// <summary>
	/// Drops a bonus at an object's position and allows 0.05 s for it to be picked up.
	/// </summary>
	static GameObject Pick(BonusesTrigger.Types type, GameObject by)
	{
		var bonus = Object.Instantiate(Scenes.Bonuses[(int)type], by.transform.position, Quaternion.identity);
		Engine.Run(0.05f);
		return bonus;
	}

	[Fact]
	public void PlayerBonusesStrengthenThePlayer()
	{
		var tank = PlayLevel();
		var controller = tank.GetComponent<PlayerController>();
		// Enough lives that the idle tank, shot at over the minute this takes, stays in the game.
		GameLevelProgress.playerLifes = 9;
		Engine.Run(2f);

		// UpTank raises the tank from level 1 to 2, and the helmet shields the tank for under 10
		// s.
		Pick(BonusesTrigger.Types.Bonus_UpTank, tank);
		Assert.Equal(2, GameLevelProgress.playerTankLevel);
		Assert.True(tank.GetComponent<Animator>().GetBool("isLevel2"));
		Pick(BonusesTrigger.Types.Bonus_Kaska, tank);
		Assert.True(controller.invul);
		Assert.True(tank.transform.GetChild(1).GetComponent<Animator>().GetBool("shieldActive"));
		Engine.Run(10f);
		Assert.False(controller.invul);

		// Base_Defense makes every base wall invulnerable for under 17.2 s.
		Pick(BonusesTrigger.Types.Base_Defense, tank);
		Assert.All(BaseManager.baseWalls, w => Assert.True(w.isInvulnarable));
		Engine.Run(17.2f);
		Assert.All(BaseManager.baseWalls, w => Assert.False(w.isInvulnarable));
		// A part shot away while the walls blink back to brick returns with the steel and counts again.
		var baseWall = BaseManager.baseWalls.First(w => w.transform.position == new Vector3(384f, 64f, 0f));
		Shot(392f, 88f, 0f, true);
		Engine.Run(0.4f);
		Assert.All(baseWall.parts, part => Assert.True(part.gameObject.activeSelf));
		Assert.Equal(4, baseWall.GetComponent<WallCleanse>().wallsAlive);

		// Time stop lasts under 10 s, and the destroy-all bonus gives 500 points and removes live
		// enemies.
		Pick(BonusesTrigger.Types.Bonus_TimeStop, tank);
		Assert.True(GameLevelProgress.timeStop);
		Engine.Run(10f);
		Assert.False(GameLevelProgress.timeStop);

		int alive = GameLevelProgress.AIAlive, score = GameLevelProgress.score;
		Assert.True(alive > 0);
		Pick(BonusesTrigger.Types.Bonus_DestroyAI, tank);
		Assert.Equal(score + 500, GameLevelProgress.score);
		Assert.True(GameLevelProgress.AIAlive < alive);

		// The pistol sets tank level 4 and saves the Pistolet flag, and UpTank cannot raise the
		// level past 4.
		Pick(BonusesTrigger.Types.Bonus_Pistol, tank);
		Assert.Equal(4, GameLevelProgress.playerTankLevel);
		Assert.True(tank.GetComponent<PistoletBonus>().pistoleteOn);
		Assert.Equal(1, PlayerPrefs.GetInt("Pistolet"));
		Pick(BonusesTrigger.Types.Bonus_UpTank, tank);
		Assert.Equal(4, GameLevelProgress.playerTankLevel);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void EnemyBonusesWeakenThePlayer()
	{
		var tank = PlayLevel();
		var enemy = FirstEnemy();
		// Waiting 3.5 s brings out a second tank, which shows that a bonus acts only on the enemy
		// that picked it up.
		Engine.Run(3.5f);
		var other = SpawnManager.tanks[1];
		Assert.True(other.activeSelf);

		// An enemy that picks up a life gives the player nothing, and the pistol raises only that
		// enemy's health, to 5.
		Pick(BonusesTrigger.Types.Bonus_Life, enemy);
		Assert.Equal(0, GameLevelProgress.score);
		Assert.Equal(3, GameLevelProgress.playerLifes);
		Pick(BonusesTrigger.Types.Bonus_Pistol, enemy);
		Assert.Equal(5, enemy.GetComponent<AITrigger>().health);
		Assert.True(enemy.GetComponent<Animator>().GetBool("PistoletikOn"));
		Assert.Equal(1, other.GetComponent<AITrigger>().health);
		Assert.False(other.GetComponent<Animator>().GetBool("PistoletikOn"));
		// The helmet protects the enemy for under 5.1 s, and the boat shows on the enemy along
		// with its sprite.
		Pick(BonusesTrigger.Types.Bonus_Kaska, enemy);
		Assert.True(enemy.GetComponent<AIMovement>().invul);
		Engine.Run(5.1f);
		Assert.False(enemy.GetComponent<AIMovement>().invul);
		Pick(BonusesTrigger.Types.Bonus_Korablik, enemy);
		Assert.True(enemy.transform.GetChild(1).GetComponent<KorablikBonus>().korablikEnemyOn);
		Assert.True(enemy.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled);

		// Two parts are shot off a base wall. The enemy's Base_Defense then removes the walls, so
		// row 2, column 12 reads 0, and within 6.1 s they return whole.
		var baseWall = BaseManager.baseWalls.First(w => w.transform.position == new Vector3(384f, 64f, 0f));
		Shot(392f, 88f, 0f, true);
		Shot(408f, 88f, 0f, true);
		Engine.Run(0.05f);
		Assert.Equal(2, baseWall.GetComponent<WallCleanse>().wallsAlive);
		Pick(BonusesTrigger.Types.Base_Defense, enemy);
		Assert.Equal(0, Map.map[2, 12]);
		Engine.Run(6.1f);
		Assert.Equal(5, Map.map[2, 12]);
		Assert.All(baseWall.parts, part => Assert.True(part.gameObject.activeSelf));

		// An enemy's time stop freezes the player for under 5.6 s, and an enemy's destroy-all
		// costs the player a life.
		Pick(BonusesTrigger.Types.Bonus_TimeStop, enemy);
		Assert.True(tank.GetComponent<PlayerController>().freezePlayer);
		Engine.Run(5.6f);
		Assert.False(tank.GetComponent<PlayerController>().freezePlayer);

		int lives = GameLevelProgress.playerLifes;
		Pick(BonusesTrigger.Types.Bonus_DestroyAI, enemy);
		Assert.Equal(lives - 1, GameLevelProgress.playerLifes);
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
