/*
 * Drives the game's scenes end to end through xUnit facts, each starting a job the way the player
 * or the engine would: loading a scene, calling a button handler, setting an input axis or
 * pressing a key. Each fact then advances simulated time with Engine.Run or Engine.Frame and
 * checks scene objects fetched by name through Scenes.Get. Helpers inherited from GameTest, such
 * as Load, PlayLevel, FirstEnemy, Shot and Printed, set up a level, bring out the first enemy,
 * fire a lone bullet or capture printed output. Much of the game keeps its state in static fields
 * such as GameLevelProgress, Map and PlayerPrefs, so a test sets those before Load to pick the
 * world, level or saved progress. Every fact ends by requiring Engine.ExceptionCount to be zero,
 * so an exception thrown inside any script during the run fails it.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job the scripts offer, started where the user or Unity would start it.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Name of the active scene, read after a load or a timed switch to see where the flow went.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene().name;

	[Fact]
	public void ConsentAndSplashLeadToTheGame()
	{
		// With no consent saved, the consent scene shows the privacy policy. Accepting stores
		// Accepted = 1 and disables the OK button, and the switch to Game comes between 0.9 and
		// 1.1 seconds later.
		Load("Consent");
		Assert.True(Scenes.Get("PrivacyPolicy").activeSelf);
		Scenes.Get<LoadGameAfterPP>("Consent").Okay();
		Assert.Equal(1, PlayerPrefs.GetInt("Accepted"));
		Assert.False(Scenes.Get<Button>("OkButton").interactable);
		Engine.Run(0.9f);
		Assert.Equal("Consent", Scene);
		Engine.Run(0.2f);
		Assert.Equal("Game", Scene);

		// Once Accepted is saved, loading the consent scene goes straight on to Game.
		Load("Consent");
		Assert.Equal("Game", Scene);

		// Under the test's default culture, SplashLoad sets the language to Chinese and has
		// already moved on to Game when Load returns.
		Load("SplashLoad");
		Assert.Equal(Languages.Chinese, Localisation.CurrentLanguage);
		Assert.Equal("Game", Scene);

		// The plain splash holds for between 2.8 and 3.1 seconds before it loads Game.
		Load("Splash");
		Engine.Run(2.8f);
		Assert.Equal("Splash", Scene);
		Engine.Run(0.3f);
		Assert.Equal("Game", Scene);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void WorldChoiceReloadsTheGame()
	{
		// A fresh start with no world chosen shows the world menu, with the pause and fire buttons
		// disabled.
		Load("Game");
		Assert.True(Scenes.Get("WorldMenu").activeSelf);
		Assert.False(Scenes.Get<Button>("PauseButton").interactable);
		Assert.False(Scenes.Get<Button>("FireButton1").interactable);

		// The chosen world "2" is kept in the static GameLevelProgress.currWorld, so the next load
		// of Game skips the world menu and opens the level picker.
		Scenes.Get<GameStart>("GameStart").OnPressSelectWord("2");
		Load("Game");
		Assert.Equal("2", GameLevelProgress.currWorld);
		Assert.True(Scenes.Get("LevelPicker").activeSelf);

		var menu = Scenes.Get("GameStart");
		// The third world button selects world "3" and reloads the scene within one frame, which
		// the new GameStart object proves.
		Scenes.Get<InitializeMenu>("WorldMenu").ButtonWorld(Scenes.Get("WorldButtons").transform.GetChild(2).gameObject);
		Engine.Frame();
		Assert.Equal("3", GameLevelProgress.currWorld);
		Assert.NotSame(menu, Scenes.Get("GameStart"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void CartridgeCarouselSlidesAndLabelsTheWorld()
	{
		// In world "2" the cartridge labels read CLASSIC, BONUS 2 and BONUS 3, and the cartridge
		// camera is in use while the main camera is off.
		GameLevelProgress.currWorld = "2";
		Load("Game");
		Assert.Equal(new[] { "CLASSIC", "BONUS 2", "BONUS 3" }, new[] { "CartridgeLabel1", "CartridgeLabel2", "CartridgeLabel3" }.Select(n => Scenes.Get<Text>(n).text));
		Assert.True(Scenes.Get("Cartridge Camera").activeSelf);
		Assert.False(Scenes.Get("Main Camera").activeSelf);
		Engine.Frame();
		// One frame later the cartridge camera sits at z = -100. The carousel is shown by 0.5 s,
		// and its animator starts between 0.5 and 0.75 s.
		Assert.Equal(-100f, Scenes.Get("Cartridge Camera").transform.position.z);
		Engine.Run(0.5f);
		Assert.True(Scenes.Get("Carousel").activeSelf);
		Assert.False(Scenes.Get<Animator>("CarouselAnimator").enabled);
		Engine.Run(0.25f);
		Assert.True(Scenes.Get<Animator>("CarouselAnimator").enabled);

		// Each arrow click moves currCartridge by one and passes the value to the arrow animator
		// as currCart. Three left clicks from 3 stop at 1, not 0.
		var carousel = Scenes.Get<CartridgeMove>("Carousel");
		for (int i = 0; i < 3; i++)
			carousel.RArrowClicked();
		Assert.Equal(3, CartridgeMove.currCartridge);
		Assert.Equal(3, Scenes.Get<Animator>("LeftArrow").GetInteger("currCart"));
		Engine.Run(2f);
		// After the slide animations have had 2 s, the cartridge pieces rest at these local
		// positions.
		Assert.Equal(new Vector3(0f, 161f, 0f), Scenes.Get("C4").transform.localPosition);
		Assert.Equal(new Vector3(570f, -400f, 0f), Scenes.Get("CR5").transform.localPosition);
		for (int i = 0; i < 3; i++)
			carousel.LArrowClicked();
		Assert.Equal(1, CartridgeMove.currCartridge);

		Assert.True(Scenes.Get("Main Camera").activeSelf);
		Assert.False(Scenes.Get("Cartridge Camera").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void LevelChoiceUnlocksPassedLevelsAndStartsTheLevel()
	{
		// Saved key "15" marks level 1 of world 5 as passed, which unlocks level 2 but not level
		// 3. A saved Pistolet flag is cleared when the scene loads.
		GameLevelProgress.currWorld = "5";
		GameLevelProgress.WordSelected = true;
		PlayerPrefs.SetInt("15", 1);
		PlayerPrefs.SetInt("Pistolet", 1);
		Load("Game");
		Assert.True(Scenes.Get("LevelPicker").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Pistolet"));
		Assert.True(Scenes.Get("Enabled 2").activeSelf);
		Assert.False(Scenes.Get("Disabled 2").activeSelf);
		Assert.True(Scenes.Get<Button>("2").interactable);
		Assert.False(Scenes.Get("Enabled 3").activeSelf);
		Assert.True(Scenes.Get("Disabled 3").activeSelf);
		Assert.False(Scenes.Get<Button>("3").interactable);
		// The selected level number turns red on the next frame, and the other numbers stay white.
		MenuNavigate.currLevelSelected = 2;
		Engine.Frame();
		Assert.Equal(Color.red, Scenes.Get<Text>("Number 2").color);
		Assert.Equal(Color.white, Scenes.Get<Text>("Number 3").color);

		// Pressing a level number starts that level on the next load. A banner shows first while
		// the Scripts object is held off for 2 s. After that the HUD shows 3 lives and level 2,
		// and the map is built.
		Scenes.Get<InterfaceLevelsNDLifes>("HUD").ButtonClick(Scenes.Get<Text>("Number 2"));
		Load("Game");
		Assert.Equal("关卡 2", Scenes.Get<Text>("BannerText").text);
		Assert.False(Scenes.Get("Scripts").activeSelf);
		Engine.Run(2f);
		Assert.True(Scenes.Get("Scripts").activeSelf);
		Assert.False(Scenes.Get("StartLevel").activeSelf);
		Engine.Run(0.1f);
		Assert.Equal("3", Scenes.Get<Text>("Lives").text);
		Assert.Equal("2", Scenes.Get<Text>("Level").text);
		Assert.Equal(8, Map.map[9, 0]);
		Engine.Run(4f);
		// At least one enemy has spawned within about 6 s of the start.
		Assert.NotEqual(0, GameLevelProgress.AIalreadySpawned);

		// Confirming selection 36 clears WordSelected, which sends the player back to the world
		// choice.
		MenuNavigate.currLevelSelected = 36;
		Scenes.Get<MenuNavigate>("MenuNavigate").ChooseBtn_forPeople();
		Assert.False(GameLevelProgress.WordSelected);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void LevelIsBuiltFromItsPicture()
	{
		// Cells are 32 units square, and Map.map is indexed [row, column]. The brick at (64, 736)
		// is therefore column 2, row 23, and reads code 1.
		PlayLevel();
		Assert.Equal(1, Map.map[23, 2]);
		Assert.Equal(2, Map.map[18, 0]);
		Assert.Equal(7, Map.map[10, 2]);
		Assert.Equal(6, Map.map[16, 4]);
		Assert.Equal(9, Map.map[1, 12]);
		Assert.Equal(0, Map.map[25, 12]);
		// There are three spawn points; the second is at (384, 800), which is column 12, row 25 at
		// the top of the field. BaseManager tracks 8 base walls.
		Assert.Equal(3, Map.spawnObjects.Count);
		Assert.Equal(new Vector3(384f, 800f, 0f), Map.spawnObjects[1].transform.position);
		Assert.Equal(8, BaseManager.baseWalls.Count);
		Assert.Contains(Map.allObject, o => o.name == "Brick(Clone)" && o.transform.position == new Vector3(64f, 736f, 0f));
		Assert.True(Scenes.Get<Button>("PauseButton").interactable);
		Assert.True(Scenes.Get<Button>("MenuButton").interactable);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void TankDrivesOnTheGridAndStopsAtWalls()
	{
		var tank = PlayLevel();
		// Driving up from y = 32 for 0.5 s lands between 92 and 100, a rise of 60 to 68 units that
		// allows for frame timing. The turret faces 0 degrees.
		Engine.SetAxis("Vertical", 1f);
		Engine.Run(0.5f);
		Assert.InRange(tank.transform.position.y, 32f + 60f, 32f + 68f);
		Assert.True(tank.transform.GetChild(0).rotation == Quaternion.Euler(0f, 0f, 0f));
		// After 2 s in all the tank has stopped at row 5, with y between 160 and 163, and the
		// tank's footprint puts code 4 in row 4, column 9.
		Engine.Run(1.5f);
		Assert.Equal(5, PlayerController.playerY);
		Assert.InRange(tank.transform.position.y, 160f, 163f);
		Assert.Equal(4, Map.map[4, 9]);

		// Turning left snaps y to exactly 160, the grid line, and turns the turret to 90 degrees.
		Engine.SetAxis("Vertical", 0f);
		Engine.SetAxis("Horizontal", -1f);
		Engine.Run(0.1f);
		Assert.Equal(160f, tank.transform.position.y);
		Assert.True(tank.transform.GetChild(0).rotation == Quaternion.Euler(0f, 0f, 90f));

		Engine.SetAxis("Horizontal", 0f);
		Engine.Run(0.1f);
		var at = tank.transform.position;
		// With freezePlayer set, input leaves the tank exactly where it was.
		tank.GetComponent<PlayerController>().freezePlayer = true;
		Engine.SetAxis("Horizontal", 1f);
		Engine.Run(0.5f);
		Assert.Equal(at, tank.transform.position);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void TouchStickGivesTheAxes()
	{
		Load("Game");
		// Touch positions are given as offsets from the centre of the stick's background image.
		var stick = Scenes.Get<Joystick>("Joystick");
		var center = (Vector2)stick.bgImg.rectTransform.position;
		// A 100-unit push to the right reads 1. Dragging to (100, 100) reads about 0.7071 on both
		// axes, which is 1/√2, so the stick's output is scaled to length 1.
		stick.OnPointerDown(new PointerEventData { position = center + new Vector2(100f, 0f) });
		Assert.Equal(1f, stick.Horizontal());
		stick.OnDrag(new PointerEventData { position = center + new Vector2(100f, 100f) });
		Assert.Equal(0.7071f, stick.Horizontal(), 3);
		Assert.Equal(0.7071f, stick.Vertical(), 3);
		// Once the stick is released, Horizontal falls back to the keyboard axis value.
		stick.OnPointerUp(new PointerEventData());
		Engine.SetAxis("Horizontal", -1f);
		Assert.Equal(-1f, stick.Horizontal());

		// The Buttons setting "00" shows the small arrow highlight and "01" the big one. A
		// highlight shown earlier stays on.
		PlayerPrefs.SetString("Buttons", "00");
		stick.LeftClick();
		Assert.True(Scenes.Get("Left").activeSelf);
		Assert.False(Scenes.Get("BigLeft").activeSelf);
		PlayerPrefs.SetString("Buttons", "01");
		stick.UpClick();
		Assert.True(Scenes.Get("BigUp").activeSelf);
		Assert.True(Scenes.Get("Left").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void FireShootsFromTheGunTheWayTheTankFaces()
	{
		// Fire1 makes one bullet at the gun's position. At 60 × 8 = 480 units a second, the bullet
		// is 48 units past a point 36 above the tank's origin after 0.1 s, compared to whole
		// units.
		var tank = PlayerLevelGun(out var input);
		input.PressButton("Fire1");
		var shots = GameObject.FindGameObjectsWithTag("Bullet");
		Assert.Single(shots);
		Assert.Equal(tank.GetComponent<WeaponController>().gun.position, shots[0].transform.position);
		Engine.Run(0.1f);
		Assert.Equal(60f * 8f * 0.1f, shots[0].transform.position.y - (tank.transform.position.y + 36f), 0);
		// At tank level 1, firing again while a bullet is in flight makes no new bullet.
		input.PressButton("Fire2");
		Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));

		Engine.Run(1f);
		// Level 3 allows two bullets at once. The life bonus placed 120 units ahead lies on the
		// first bullet's path, and both shots still count after 0.17 s.
		GameLevelProgress.playerTankLevel = 3;
		Object.Instantiate(Scenes.Bonuses[(int)BonusesTrigger.Types.Bonus_Life], tank.transform.position + new Vector3(16f, 120f, 0f), Quaternion.identity);
		input.PressButton("Fire1");
		Engine.Run(0.17f);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Bullet").Length);
		// The first bullet has flown through the bonus, which frees no slot.
		Assert.Equal(2, BulletController.BulletsFromPlayer);

		Engine.Run(1f);
		// With no lives left, the fire button makes no bullet, and the earlier bullets are gone as
		// well.
		GameLevelProgress.playerLifes = 0;
		input.PressButton("Fire1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	/// <summary>
	/// Starts a level, takes the PlayerInput object and runs one frame before returning the
	/// player's tank.
	/// </summary>
	static GameObject PlayerLevelGun(out PlayerInput input)
	{
		var tank = PlayLevel();
		input = Scenes.Get<PlayerInput>("PlayerInput");
		Engine.Frame();
		return tank;
	}

	[Fact]
	public void BulletsKnockOutBrickPartsAndClearTheBlock()
	{
		PlayerLevelGun(out var input);
		// The brick at column 8, row 6 lies in the line of fire of a shot from the starting tank.
		var brick = Map.allObject.First(b => b.GetComponent<Block>().blockX == 8 && b.GetComponent<Block>().blockY == 6);
		input.PressButton("Fire1");
		Engine.Run(0.4f);
		// One hit knocks out one to three of the brick's four parts and adds an explosion to
		// AITrigger.blowList, while the map cell still reads 1.
		Assert.InRange(brick.GetComponent<WallCleanse>().wallsAlive, 1, 3);
		Assert.NotEmpty(AITrigger.blowList);
		Assert.Equal(1, Map.map[6, 8]);
		// Each remaining part is shot away in turn. The block disappears and its cell becomes 0
		// only when the last part goes.
		foreach (var part in brick.GetComponent<Wall>().parts.Where(p => p.gameObject.activeSelf).ToList())
		{
			Assert.True(brick.activeSelf);
			Shot(part.transform.position.x, part.transform.position.y, 0f, true);
			Engine.Run(0.1f);
			Assert.False(part.gameObject.activeSelf);
		}
		Assert.False(brick.activeSelf);
		Assert.Equal(0, Map.map[6, 8]);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void EnemiesSpawnInTurnAndCarryBonuses()
	{
		PlayLevel();
		// FirstEnemy brings out the first of 20 queued tanks at spawn point 1, and the HUD enemy
		// icons are hidden counting down from index 19.
		FirstEnemy();
		Assert.Equal(20, SpawnManager.tanks.Count);
		Assert.Equal(1, GameLevelProgress.AIalreadySpawned);
		Assert.True(SpawnManager.tanks[0].activeSelf);
		Assert.Equal(Map.spawnObjects[1].transform.position, SpawnManager.tanks[0].transform.position);
		Assert.False(InterfaceAI.InterfaceAIList[19].activeSelf);
		Assert.True(InterfaceAI.InterfaceAIList[18].activeSelf);
		// A new tank comes every 3.46 s and uses the next spawn point. The fourth tank carries a
		// bonus and the third does not.
		Engine.Run(3.46f);
		Assert.Equal(2, GameLevelProgress.AIalreadySpawned);
		Assert.Equal(Map.spawnObjects[2].transform.position, SpawnManager.tanks[1].transform.position);
		Engine.Run(3.46f * 2f);
		Assert.Equal(4, GameLevelProgress.AIalreadySpawned);
		Assert.True(SpawnManager.tanks[3].GetComponent<AITrigger>().bonus);
		Assert.False(SpawnManager.tanks[2].GetComponent<AITrigger>().bonus);
		// After two more intervals no fifth tank has appeared, because four are already alive.
		Engine.Run(3.46f * 2f);
		Assert.Equal(4, GameLevelProgress.AIAlive);
		Assert.Equal(4, GameLevelProgress.AIalreadySpawned);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void EnemyDrivesThroughOpenCellsAndFires()
	{
		PlayLevel();
		var enemy = FirstEnemy();
		Engine.Frame();
		var ai = enemy.GetComponent<AIMovement>();
		// A new enemy is invulnerable after its first frame, and the invulnerability is gone by
		// 1.1 s.
		Assert.True(ai.invul);
		Engine.Run(1.1f);
		Assert.False(ai.invul);
		var trigger = enemy.GetComponent<AITrigger>();
		// A tank marks code 3 at its own cell and 11 on the rest of its 2 × 2 footprint, which
		// reaches one column right and one row down.
		Assert.Equal(3, Map.map[trigger.thisY, trigger.thisX]);
		Assert.Equal(11, Map.map[trigger.thisY - 1, trigger.thisX + 1]);
		var start = enemy.transform.position;
		GameObject shot = null;
		// Waits up to 300 frames, 5 s at the default frame rate, for an active enemy-owned bullet
		// in the shared AIMovement.bullets list.
		for (int i = 0; i < 300 && shot == null; i++)
		{
			Engine.Frame();
			shot = AIMovement.bullets.FirstOrDefault(b => b != null && b.activeSelf && b.GetComponent<BulletController>().AIOwner);
		}
		Assert.NotNull(shot);
		// The bullet's z rotation is the turret's rotation plus 180 degrees: 180 gives 0, 0 gives
		// 180, 90 gives 270 and 270 gives 90.
		Assert.True(shot.transform.rotation == Quaternion.Euler(0f, 0f, enemy.transform.GetChild(0).rotation == Quaternion.Euler(0f, 0f, 180f) ? 0f : enemy.transform.GetChild(0).rotation == Quaternion.Euler(0f, 0f, 0f) ? 180f : enemy.transform.GetChild(0).rotation == Quaternion.Euler(0f, 0f, 90f) ? 270f : 90f));
		Engine.Run(2f);
		Assert.NotEqual(start, enemy.transform.position);
		Assert.Equal(Color.white, enemy.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
		Engine.Run(18f);
		// After 20 s more, the AI has left its random state.
		Assert.NotEqual(AIMovement.states.random, ai.AIState);

		// A finished step marks the tank's new cell in Map.map at once, also in frames with no physics step.
		Engine.FrameTime = 0.001f;
		// Runs 4000 frames of 0.001 s. Whenever the tank stands still exactly on a 32-unit grid
		// point, the cell under it must hold 3.
		for (int i = 0; i < 4000; i++)
		{
			var before = enemy.transform.position;
			Engine.Frame();
			if (enemy.transform.position == before && before.x % 32f == 0f && before.y % 32f == 0f)
				Assert.Equal(3, Map.map[(int)before.y / 32, (int)before.x / 32]);
		}
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void PlayerBulletKillsAnEnemyForPoints()
	{
		var tank = PlayLevel();
		var enemy = FirstEnemy();
		// Neither a shot nor the player's destroy-all bonus harms a tank still invulnerable from its spawn.
		Object.Instantiate(Scenes.Bonuses[(int)BonusesTrigger.Types.Bonus_DestroyAI], tank.transform.position, Quaternion.identity);
		// A tank's centre is 32 to the right of its origin, so the shot goes into the middle of
		// the enemy.
		var center = enemy.transform.position + new Vector3(32f, 0f, 0f);
		Shot(center.x, center.y, 0f, true);
		Engine.Run(0.1f);
		Assert.Equal(1, enemy.GetComponent<AITrigger>().health);
		Assert.Equal(1, GameLevelProgress.AIAlive);

		// Once the spawn invulnerability has worn off, a hit on a tank with its bonus flag set
		// kills it, drops one bonus and clears the flag.
		Engine.Run(1f);
		enemy.GetComponent<AITrigger>().bonus = true;
		center = enemy.transform.position + new Vector3(32f, 0f, 0f);
		Shot(center.x, center.y, 0f, true);
		Engine.Run(0.1f);
		Assert.Equal(0, enemy.GetComponent<AITrigger>().health);
		Assert.Single(BonusesManager.bonusSpawned);
		Assert.False(enemy.GetComponent<AITrigger>().bonus);
		// The score of 600 is 500 from picking up the destroy-all bonus plus 100 for a first-type
		// kill, which the popup shows. 19 of the 20 enemies remain.
		Assert.Equal(500 + 100, GameLevelProgress.score);
		Assert.Equal(1, GameLevelProgress.FirstAIDead);
		Assert.Equal(0, GameLevelProgress.AIAlive);
		Assert.Equal(19, GameLevelProgress.aiCount);
		Assert.Equal("100", Object.FindObjectOfType<ScoreDestroy>().GetComponentInChildren<Text>().text);
		Assert.Contains(AITrigger.blowList, b => b != null && b.GetComponent<BlowDestroyer>() != null && b.GetComponent<BlowDestroyer>().permissionSoundAIDie);
		// The destroyed tank is inactive within 5 s.
		Engine.Run(5f);
		Assert.False(enemy.activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void EnemyBulletCostsALifeAndTheTankRespawns()
	{
		var tank = PlayLevel();
		// Waiting 2 s lets the tank's spawn shield run out before it is hit.
		Engine.Run(2f);
		GameLevelProgress.playerTankLevel = 2;
		PlayerPrefs.SetInt("Pistolet", 1);
		// A downward enemy shot through the tank's centre costs a life and drops tank level 2 to
		// 1. It also clears the Pistolet flag and puts the tank back at (256, 32), column 8, row
		// 1, marked 4.
		Shot(tank.transform.position.x + 32f, tank.transform.position.y, 180f, false);
		Engine.Run(0.05f);
		Assert.Equal(2, GameLevelProgress.playerLifes);
		Assert.Equal(1, GameLevelProgress.playerTankLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("Pistolet"));
		Assert.Equal(new Vector3(256f, 32f, 0f), tank.transform.position);
		Assert.Equal(4, Map.map[1, 8]);
		// Control stays locked for between 0.5 and 1.5 s. After that the tank carries a shield and
		// stays invulnerable for under 2 s more.
		Engine.Run(0.5f);
		Assert.False(PlayerController.permissionActions);
		Engine.Run(1f);
		Assert.True(PlayerController.permissionActions);
		Assert.True(tank.transform.GetChild(1).GetComponent<Animator>().GetBool("shieldActive"));
		Assert.True(tank.GetComponent<PlayerController>().invul);
		Engine.Run(2f);
		Assert.False(tank.GetComponent<PlayerController>().invul);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void BulletOnTheBaseEndsTheGame()
	{
		PlayLevel();
		// An enemy shot fired down at (400, 48), column 12, row 1, hits the base. Lives go to -1,
		// the game-over state starts and the menu and pause buttons lock.
		Shot(400f, 48f, 180f, false);
		Engine.Run(0.05f);
		Assert.True(Map.allObject.First(o => o.name == "Base(Clone)").GetComponent<Animator>().GetBool("IsDestroyed"));
		Assert.True(GameObject.FindGameObjectWithTag("Explosion").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(-1, GameLevelProgress.playerLifes);
		Assert.True(GameLevelProgress.gameOverState);
		Assert.False(Scenes.Get<Button>("MenuButton").interactable);
		Assert.False(Scenes.Get<Button>("PauseButton").interactable);
		// Within 3.1 s all level objects are removed and the score screen is shown.
		Engine.Run(3.1f);
		Assert.Empty(Map.allObject);
		Assert.True(Scenes.Get("ScoreScreen").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void PlayerPicksUpALifeBonus()
	{
		var tank = PlayLevel();
		// A life bonus dropped on the tank is picked up at once. It gives 500 points, a fourth
		// life and a popup, and the bonus is parked at x = 3500 while its sound plays.
		var bonus = Object.Instantiate(Scenes.Bonuses[(int)BonusesTrigger.Types.Bonus_Life], tank.transform.position, Quaternion.identity);
		Engine.Run(0.05f);
		Assert.Equal(500, GameLevelProgress.score);
		Assert.Equal(4, GameLevelProgress.playerLifes);
		Assert.Equal("500", Object.FindObjectOfType<ScoreDestroy>().GetComponentInChildren<Text>().text);
		Assert.Equal(3500f, bonus.transform.position.x);
		Assert.True(bonus.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void ClearedLevelCountsScoresSavesAndLoadsTheNext()
	{
		// The saved record of 21000 is what the score screen shows as the hiscore.
		PlayerPrefs.SetInt("HiScore", 21000);
		Load("Game");
		// Level 2 of world 1 ends as soon as aiCount is 0, with two first-type kills and one
		// fourth-type kill to tally.
		PlayLevel("1", 2);
		FirstEnemy();
		GameLevelProgress.FirstAIDead = 2;
		GameLevelProgress.FourthAIDead = 1;
		GameLevelProgress.aiCount = 0;
		Engine.Run(0.05f);
		Assert.False(Scenes.Get<Button>("MenuButton").interactable);
		Assert.False(Scenes.Get<Button>("PauseButton").interactable);
		Engine.Run(2f);
		Assert.Empty(Map.allObject);
		Assert.True(Scenes.Get("ScoreScreen").activeSelf);
		Assert.Equal("21000", Scenes.Get<Text>("ScoreHiScore").text);
		// The tally gives 2 × 100 and 1 × 400 points and 3 kills in all. It saves key "21" for
		// level 2 of world 1 and raises PassedLevelsInt. Printed returns what the action printed,
		// here including the GameOver() call.
		var printed = Printed(() => Engine.Run(4f));
		Assert.Equal("200", Scenes.Get<Text>("FirstAIPoints").text);
		Assert.Equal("400", Scenes.Get<Text>("FourthAIPoints").text);
		Assert.Equal("3", Scenes.Get<Text>("AllAIDead Text").text);
		Assert.Equal(1, PlayerPrefs.GetInt("21"));
		Assert.Equal(1, PlayerPrefs.GetInt("PassedLevelsInt"));
		Assert.Contains("GameOver()", printed);
		// 6.6 s later an ad is requested and level 3 is loaded, and its layout is built within a
		// further 6 s.
		printed = Printed(() => Engine.Run(6.6f));
		Assert.Contains("AdManager", printed);
		Assert.Equal(3, GameLevelProgress.currLevel);
		Assert.Equal("关卡 3", Scenes.Get<Text>("BannerText").text);
		Engine.Run(6f);
		Assert.Equal(6, Map.map[19, 4]);
		Assert.NotEqual(0, GameLevelProgress.AIalreadySpawned);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void GameOverSavesAHiScoreAndGoesBackToThePicker()
	{
		var tank = PlayLevel("3");
		Engine.Run(2f);
		// A score of 25000 is above 20000, so it can become the saved hiscore.
		GameLevelProgress.playerLifes = 1;
		GameLevelProgress.score = 25000;
		var sprite = Scenes.Get("GameOverSprite").transform;
		float spriteY = sprite.position.y;
		Shot(tank.transform.position.x + 32f, tank.transform.position.y, 180f, false);
		// The last life lost offers the rewarded continue and waits; declining it goes on to the game over.
		Engine.Run(0.5f);
		Assert.True(Scenes.Get("AdsMenu").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Scenes.Get<Button>("AdsNo").onClick.Invoke();
		Assert.False(Scenes.Get("AdsMenu").activeSelf);
		Engine.Run(0.5f);
		// The game-over sprite rises, then the score screen, the game-over screen, the record
		// screen and the level picker follow at the timings run here.
		Assert.True(sprite.position.y > spriteY);
		Engine.Run(3f);
		Assert.True(Scenes.Get("ScoreScreen").activeSelf);
		Engine.Run(8f);
		Assert.True(Scenes.Get("GameOverScreen").activeSelf);
		Assert.False(Scenes.Get("ScoreScreen").activeSelf);
		Engine.Run(0.5f);
		Assert.False(Scenes.Get<Button>("MenuButton").interactable);
		Assert.Equal(Color.black, Scenes.Get<Image>("Cartridge1").color);
		Assert.Equal(25000, PlayerPrefs.GetInt("HiScore"));
		Engine.Run(5f);
		Assert.True(Scenes.Get("RecordScreen").activeSelf);
		Assert.Equal("25000", Scenes.Get<Text>("RecordScore").text);
		Engine.Run(5f);
		Assert.True(Scenes.Get("LevelPicker").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void PauseStopsTimeAndResumes()
	{
		PlayLevel();
		// Pausing stops time and sound, shows the pause sprite, blocks player actions and requests
		// an ad. A second click undoes all of this.
		var pause = Scenes.Get<Pause>("Pause");
		var printed = Printed(pause.ButtonClicked);
		Assert.True(pause.paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.True(Scenes.Get("PauseSprite").activeSelf);
		Assert.False(PlayerController.permissionActions);
		Assert.Contains("AdManager", printed);
		pause.ButtonClicked();
		Assert.False(pause.paused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(PlayerController.permissionActions);

		// Losing focus or the app being paused also pauses and mutes. Resuming restores volume 1,
		// or 0 when the Sound setting is "00".
		Scenes.Get("MenuNavigate").SendMessage("OnApplicationFocus", false);
		Assert.True(pause.paused);
		Assert.Equal(0f, AudioListener.volume);
		pause.ButtonClicked();
		Assert.Equal(1f, AudioListener.volume);
		PlayerPrefs.SetString("Sound", "00");
		Scenes.Get("MenuNavigate").SendMessage("OnApplicationPause", true);
		Assert.True(pause.paused);
		pause.ButtonClicked();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void InGameMenuOpensClosesAndRestarts()
	{
		PlayLevel();
		// MenuClicked toggles the in-game menu, and the game stays paused while the menu is open.
		var menu = Scenes.Get<MenuNavigate>("MenuNavigate");
		menu.MenuClicked();
		Assert.True(Scenes.Get("MenuUI").activeSelf);
		Assert.True(Scenes.Get<Pause>("Pause").paused);
		menu.MenuClicked();
		Assert.False(Scenes.Get("MenuUI").activeSelf);
		menu.MenuClicked();
		menu.ButtonContinue();
		Assert.False(Scenes.Get("MenuBackground").activeSelf);

		// Asking to close shows the confirmation, and No returns to the menu.
		menu.closeGame();
		Assert.True(Scenes.Get("AreYouSure").activeSelf);
		menu.AreUSureNo();
		Assert.True(Scenes.Get("MenuUI").activeSelf);
		menu.MenuBtnClicked();
		menu.SwitchBSMenuButton();
		Assert.True(Scenes.Get("MenuButton Clicked").activeSelf);
		Assert.False(Scenes.Get("MenuButton BigClicked").activeSelf);
		Assert.True(Scenes.Get("PauseButton Clicked").activeSelf);

		// Confirming a replay resets the score to 0 and lives to 3, clears the level and restores
		// normal time. The next load shows the level start again.
		GameLevelProgress.score = 700;
		menu.PlayAgainThisLevel();
		Assert.True(Scenes.Get("PlayLevelAgain").activeSelf);
		menu.PlayAgainThisLevelYesButton();
		Assert.Equal(0, GameLevelProgress.score);
		Assert.Equal(3, GameLevelProgress.playerLifes);
		Assert.Empty(Map.allObject);
		Assert.Equal(1f, Time.timeScale);
		Load("Game");
		Assert.True(Scenes.Get("StartLevel").activeSelf);
		menu = Scenes.Get<MenuNavigate>("MenuNavigate");
		// ChangeLevel goes back to the picker and clears LevelSelected.
		menu.ChangeLevel();
		Assert.True(Scenes.Get("LevelPicker").activeSelf);
		Assert.False(GameLevelProgress.LevelSelected);
		menu.MenuClicked();
		Assert.True(Scenes.Get("MenuUI").activeSelf);

		// Holding Escape for one frame opens the close confirmation, and ChangeCartridge clears
		// the world choice.
		Engine.HoldKey(KeyCode.Escape, true);
		Engine.Frame();
		Assert.True(Scenes.Get("AreYouSure").activeSelf);
		Engine.HoldKey(KeyCode.Escape, false);
		menu.ChangeCartridge();
		Assert.False(GameLevelProgress.WordSelected);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void SoundAndBigButtonSettingsAreSavedAndApplied()
	{
		GameLevelProgress.currWorld = "1";
		// Sound "00" means off, so the toggle loads unchecked and the volume is 0. The toggle in
		// either menu writes "01" or "00" and sets the volume to match.
		PlayerPrefs.SetString("Sound", "00");
		Load("Game");
		Assert.False(Scenes.Get<Toggle>("MenuSoundToggle").isOn);
		Assert.Equal(0f, AudioListener.volume);
		Scenes.Get<InitializeMenu>("WorldMenu").SoundToogle(true);
		Assert.Equal("01", PlayerPrefs.GetString("Sound"));
		Assert.Equal(1f, AudioListener.volume);
		Scenes.Get<MenuNavigate>("MenuNavigate").SoundToogle(false);
		Assert.Equal("00", PlayerPrefs.GetString("Sound"));

		// Big buttons default to "01", which shifts the canvas to x = -70. Turning them off writes
		// "00", moves the canvas to 0 and updates the label.
		Assert.Equal("01", PlayerPrefs.GetString("Buttons"));
		Assert.True(Scenes.Get<MenuNavigate>("MenuNavigate").bigButtOn);
		Assert.Equal(-70f, Scenes.Get("Canvas").transform.position.x);
		Scenes.Get<MenuNavigate>("MenuNavigate").bigButtons();
		Assert.Equal("00", PlayerPrefs.GetString("Buttons"));
		Assert.Equal(0f, Scenes.Get("Canvas").transform.position.x);
		Assert.Equal("Big buttons: off", Scenes.Get<Text>("BigButtonsText").text);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void MenusShowTextsInTheCurrentLanguage()
	{
		// Without SplashLoad, the menus show English texts and the name of world "2".
		GameLevelProgress.currWorld = "2";
		GameLevelProgress.WordSelected = true;
		Load("Game");
		Assert.Equal("Resume", Scenes.Get<Text>("ContinueText").text);
		Assert.Equal("Bonus 2", Scenes.Get<Text>("CurrentWorldText").text);
		Assert.Equal("Play again?", Scenes.Get<Text>("PlayAgainSureText").text);

		// Under the ru-RU culture, SplashLoad leaves the menu texts in Chinese while the rate
		// prompt shows Russian. The culture is put back in finally so later tests run under the
		// original one.
		var culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
			Load("SplashLoad");
			GameLevelProgress.WordSelected = false;
			Load("Game");
		}
		finally
		{
			CultureInfo.CurrentUICulture = culture;
		}
		Assert.Equal("继续", Scenes.Get<Text>("ContinueText").text);
		Assert.Equal("选择卡带", Scenes.Get<Text>("ChooseCartridgeText").text);
		Assert.Equal("Оценить", Scenes.Get<Text>("RateYes").text);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void MainMenuShowsProgressRecordAndExitQuestion()
	{
		// Ten passed levels out of 175 give 5.71%. A record of 15000 still shows as "20 000", the
		// least value the hiscore line displays.
		PlayerPrefs.SetInt("PassedLevelsInt", 10);
		PlayerPrefs.SetInt("HiScore", 15000);
		Load("Game");
		Assert.Equal("5.71%", Scenes.Get<Text>("PassedPercent").text);
		Assert.Equal("20 000", Scenes.Get<Text>("Hiscore").text);
		Assert.True(Scenes.Get<Toggle>("MenuSoundToggle").isOn);

		// Escape on the main menu opens the exit question. Returning hides it, and the sure-exit
		// button shows it again.
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(0.05f);
		Assert.True(Scenes.Get("ExitFromGame").activeSelf);
		Assert.False(Scenes.Get("Exit").activeSelf);
		var menu = Scenes.Get<InitializeMenu>("WorldMenu");
		menu.ButtonReturnToGame();
		Assert.False(Scenes.Get("ExitFromGame").activeSelf);
		Assert.True(Scenes.Get("Qcoin").activeSelf);
		menu.ButtonSureExit();
		Assert.True(Scenes.Get("ExitFromGame").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void RatePromptShowsAtTheThirdLaunchOnly()
	{
		// Each load of Game raises GameLaunch, from 2 to 3 here. The prompt appears only after
		// RateMessageControl.Shown is cleared and the scene is loaded again.
		PlayerPrefs.SetInt("GameLaunch", 2);
		Load("Game");
		Assert.False(Scenes.Get("RatePrompt").activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("GameLaunch"));

		RateMessageControl.Shown = false;
		Load("Game");
		Assert.True(Scenes.Get("RatePrompt").activeSelf);
		// Yes saves GameIsRated = 1, opens the store page and hides the prompt, and Escape hides
		// the prompt as well.
		var printed = Printed(Scenes.Get<RateMessage>("RatePrompt").PushYesButton);
		Assert.Equal(1, PlayerPrefs.GetInt("GameIsRated"));
		Assert.Contains("market://", printed);
		Assert.False(Scenes.Get("RatePrompt").activeSelf);

		Scenes.Get("RatePrompt").SetActive(true);
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
		Assert.False(Scenes.Get("RatePrompt").activeSelf);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void AdsAreAskedForFromMenuPauseAndLevelLoad()
	{
		Load("Game");
		// Each of these handlers prints an AdManager request.
		Assert.Contains("AdManager", Printed(Scenes.Get<MainMenu>("WorldMenu").PushPlay));
		Assert.Contains("AdManager", Printed(Scenes.Get<ShowInterstitialFromCode>("WorldMenu").Go));
		Assert.Contains("AdManager", Printed(Scenes.Get<Pause>("Pause").ButtonClicked));
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void QuitButtonsAskTheApplicationToQuit()
	{
		Load("Game");
		// Both exit paths set QuitAsked. The engine is reset and the scenes registered again
		// between the two checks, so the second check sees only its own request. The menu's Yes
		// also prints the Android exit call.
		Scenes.Get<ExitScript>("ExitFromGame").PushYes();
		Assert.True(Engine.QuitAsked);
		Engine.Reset();
		Scenes.Register();
		Load("Game");
		Scenes.Get<InitializeMenu>("WorldMenu").ButtonExitGame();
		Assert.True(Engine.QuitAsked);
		var printed = Printed(Scenes.Get<MenuNavigate>("MenuNavigate").AreUSureYes);
		Assert.Contains("Application.Quit", printed);
		Assert.Contains("U3DToAndroidExit", printed);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void CameraSizeFollowsTheAspect()
	{
		// A 16:9 aspect gives an orthographic size of 450, and the aspect value is printed on
		// screen.
		InitializeMenu.Aspect = 16f / 9f;
		Load("Game");
		Assert.Equal(450f, Scenes.Get<Camera>("Main Camera").orthographicSize);
		Assert.Equal((16f / 9f).ToString(), Scenes.Get<Text>("AspectText").text);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void FpsCounterShowsTheSmoothedFrameTime()
	{
		Load("Game");
		// After 3 s of default frames, the smoothed reading is 16.7 ms at 60 fps, one frame every
		// sixtieth of a second.
		Engine.Run(3f);
		Assert.Equal(string.Format("{0:0.0} ms ({1:0.} fps)", 16.7f, 60f), Scenes.Get<Text>("FPS Text").text);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void PopupsAndExplosionsAreCleanedUp()
	{
		Load("Game");
		// A score popup and a tank explosion each last between 0.9 and 1.1 s. With its flag set,
		// the explosion plays the enemy death sound.
		var popup = Object.Instantiate(Scenes.ScorePopup);
		var blow = Object.Instantiate(Scenes.TankBlow);
		blow.GetComponent<BlowDestroyer>().permissionSoundAIDie = true;
		Engine.Run(0.9f);
		Assert.True(popup != null && blow != null);
		Assert.True(GameObject.FindGameObjectWithTag("SoundDieAI").GetComponent<AudioSource>().isPlaying);
		Engine.Run(0.2f);
		Assert.True(popup == null);
		Assert.True(blow == null);

		// Clear returns the same transform. The children are gone only after the frame, because
		// Destroy takes effect at the end of it.
		var parent = Scenes.Get("LevelPicker").transform;
		Assert.Same(parent, parent.Clear());
		Engine.Frame();
		Assert.Equal(0, parent.childCount);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void SceneLinkLoadsItsScene()
	{
		// The link's Go loads Game on the next frame.
		Load("Car");
		Scenes.Get<SceneLink>("SceneLink").Go();
		Engine.Frame();
		Assert.Equal("Game", Scene);
		Assert.Equal(0, Engine.ExceptionCount);
	}

	[Fact]
	public void CarSceneMakesTheCarAndPoolsBorders()
	{
		// Loading Car places one car at (0, -1.8, 0) and fills a pool of 100 borders, all
		// inactive.
		Load("Car");
		var car = GameObject.Find("Car(Clone)");
		Assert.Equal(new Vector3(0f, -1.8f, 0f), car.transform.position);
		var game = Scenes.Get<Game>("Game");
		Assert.Equal(100, game.bordersPool.Count);
		Assert.All(game.bordersPool, b => Assert.False(b.activeSelf));
		Assert.Equal(0, Engine.ExceptionCount);
	}
}
