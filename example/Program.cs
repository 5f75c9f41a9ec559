/*
 * Drives one scripted session of the game and prints a line for each step. Main seeds Unity's
 * random generator, registers the scene builders, loads build index 0 and then works through a
 * fixed sequence: consent, world and level choice, moving and firing the player tank, waiting for
 * enemies and a bonus, pausing, the in-game menu and quitting. Input goes in only through
 * Engine.SetAxis, PlayerInput.PressButton and the scripts' own button methods. Every printed value
 * is read back from static fields, components or objects looked up by name. The exit code is 0
 * only when Engine.ExceptionCount is zero.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays one session through the real scripts from build index 0 and prints what the game
/// shows at each step, read from the scripts' own state. It only presses, holds, waits and reads.
/// </summary>
public static class Program
{
	/// <summary>
	/// Prefixes each report with '== ' so that step lines stand apart from anything else written to
	/// the console.
	/// </summary>
	static void Say(string text) => Console.WriteLine("== " + text);

	/// <summary>
	/// Writes the axis value again before every frame until the requested span of unscaled time has
	/// passed, then sets the axis back to 0 so the input does not stay held. The loop can end only
	/// if Engine.Frame advances Time.unscaledTime. Using unscaled time keeps a changed
	/// Time.timeScale from stretching the hold. Any positive span runs at least one frame, so
	/// Hold(axis, v, Engine.FrameTime) gives the shortest possible press.
	/// </summary>
	static void Hold(string axis, float value, float seconds)
	{
		float end = Time.unscaledTime + seconds;
		while (Time.unscaledTime < end)
		{
			Engine.SetAxis(axis, value);
			Engine.Frame();
		}
		Engine.SetAxis(axis, 0f);
	}

	/// <summary>
	/// Prints Map.map with the highest row first, so row 0 ends up at the bottom, and labels each
	/// line with its row number padded to two places. Cells are read as map[row, col]. A 0 prints
	/// '.', an 11 prints 'x', and any other code prints the character that many places after '0',
	/// so 1 gives '1' and 9 gives '9'.
	/// </summary>
	static void DrawMap()
	{
		for (int row = Map.mapHeight - 1; row >= 0; row--)
		{
			var line = new StringBuilder();
			for (int col = 0; col < Map.mapWidth; col++)
				line.Append(Map.map[row, col] switch { 0 => '.', 11 => 'x', int code => (char)('0' + code) });
			Console.WriteLine($"   {row,2} {line}");
		}
	}

	/// <summary>
	/// Describes each active tank in SpawnManager.tanks by level, cell, health and
	/// AIMovement.AIState. Inactive tanks are skipped, and when no tank is active the result is an
	/// empty string.
	/// </summary>
	static string Enemies() => string.Join(" ", SpawnManager.tanks.Where(t => t.activeSelf).Select(t =>
		$"[L{t.GetComponent<AITrigger>().tankLevel} cell ({t.GetComponent<AITrigger>().thisX},{t.GetComponent<AITrigger>().thisY}) hp {t.GetComponent<AITrigger>().health} {t.GetComponent<AIMovement>().AIState}]"));

	static int Main()
	{
		// Seeding UnityEngine.Random with a constant makes its sequence the same on every run.
		UnityEngine.Random.InitState(5);
		// Register must come before LoadScene because it installs the sceneLoaded handler that
		// builds each scene's objects. Build index 0 is the first entry of Scenes.BuildOrder, the
		// Consent scene.
		Scenes.Register();
		SceneManager.LoadScene(0);
		// Two frames run before the first report reads the consent panel and the Accepted
		// preference.
		Engine.Frame();
		Engine.Frame();

		Say($"Scene '{SceneManager.GetActiveScene().name}': consent panel shown = {Scenes.Get("PrivacyPolicy").activeSelf}, Accepted = {PlayerPrefs.GetInt("Accepted")}");
		Scenes.Get<LoadGameAfterPP>("Consent").Okay();
		Say($"Okay pressed: Accepted = {PlayerPrefs.GetInt("Accepted")}, button interactable = {Scenes.Get<Button>("OkButton").interactable}");
		Engine.Run(1.1f);

		Say($"Scene '{SceneManager.GetActiveScene().name}': world menu shown = {Scenes.Get("WorldMenu").activeSelf}, " +
			$"pause interactable = {Scenes.Get<Button>("PauseButton").interactable}, fire interactable = {Scenes.Get<Button>("FireButton1").interactable}");
		Engine.Run(2f);
		Say($"World menu: passed {Scenes.Get<Text>("PassedPercent").text}, record {Scenes.Get<Text>("Hiscore").text}, " +
			$"cartridges '{Scenes.Get<Text>("CartridgeLabel1").text}' '{Scenes.Get<Text>("CartridgeLabel2").text}' '{Scenes.Get<Text>("CartridgeLabel3").text}', " +
			$"main camera on = {Scenes.Get("Main Camera").activeSelf}, carousel on = {Scenes.Get("Carousel").activeSelf}");
		// Calls the carousel's arrow handler directly, then reports the static
		// CartridgeMove.currCartridge and the position C3 has moved to.
		Scenes.Get<CartridgeMove>("Carousel").RArrowClicked();
		Engine.Run(1f);
		Say($"Right arrow: cartridge {CartridgeMove.currCartridge}, C3 at x {Scenes.Get("C3").transform.localPosition.x}");

		Scenes.Get<GameStart>("GameStart").OnPressSelectWord("1");
		Engine.Run(0.2f);
		// Level 2 counts as open only when its button is interactable and its "Enabled 2" child is
		// active, the two parts the picker uses for locked levels.
		Say($"World '{GameLevelProgress.currWorld}' chosen: level picker shown = {Scenes.Get("LevelPicker").activeSelf}, " +
			$"level 1 open = {Scenes.Get<Button>("1").interactable}, level 2 open = {Scenes.Get<Button>("2").interactable && Scenes.Get("Enabled 2").activeSelf}");

		// Picks the level by passing the label that holds the number 1 to the HUD's click handler.
		Scenes.Get<InterfaceLevelsNDLifes>("HUD").ButtonClick(Scenes.Get<Text>("Number 1"));
		Engine.Run(0.5f);
		Say($"Level chosen: banner '{Scenes.Get<Text>("BannerText").text}', level scripts on = {Scenes.Get("Scripts").activeSelf}");
		Engine.Run(2f);
		Say($"Level {GameLevelProgress.currLevel} built from its picture: lives {Scenes.Get<Text>("Lives").text}, level {Scenes.Get<Text>("Level").text}, " +
			$"{Map.allObject.Count} blocks, {Map.spawnObjects.Count} spawn points; Map.map, top row first:");
		DrawMap();

		// Finds the instance by the name Unity gives to a clone of the player prefab.
		var player = GameObject.Find("PlayerFirstTankPrefab(Clone)");
		var controller = player.GetComponent<PlayerController>();
		// Reads Map.map as [row, column], with playerY as the row and playerX as the column, the
		// same order DrawMap uses. The rotation's z and w show which way the sprite faces.
		string Tank() => $"at {player.transform.position}, cell ({PlayerController.playerX},{PlayerController.playerY}), " +
			$"facing {controller.playerSprite.rotation.z:F2}/{controller.playerSprite.rotation.w:F2}, map[{PlayerController.playerY},{PlayerController.playerX}] = {Map.map[PlayerController.playerY, PlayerController.playerX]}";
		Say($"Tank {Tank()}, controls locked during the spawn animation: {!PlayerController.permissionActions}");
		Engine.Run(1f);
		Say($"Spawn animation over: controls {PlayerController.permissionActions}, shield {player.transform.GetChild(1).GetComponent<Animator>().GetBool("shieldActive")}");
		Hold("Vertical", 1f, 1.2f);
		Say($"Held up 1.2 s: tank {Tank()} (stopped by the bricks above)");

		var input = Scenes.Get<PlayerInput>("PlayerInput");
		// First throws if no block sits at column 8, row 6, so the level's layout must place one
		// there.
		var brick = Map.allObject.First(b => b.GetComponent<Block>().blockX == 8 && b.GetComponent<Block>().blockY == 6);
		input.PressButton("Fire1");
		Say($"Fire1 pressed: player bullets in flight {BulletController.BulletsFromPlayer}");
		Engine.Run(0.3f);
		Say($"Brick at (8,6): parts left {brick.GetComponent<WallCleanse>().wallsAlive}, explosions listed {AITrigger.blowList.Count}");

		// Gives a short push right, then one frame of input at a time until the tank's column
		// reaches 12, so the tank stops on that column instead of overshooting by a whole hold.
		// This loop has no limit, so the tank must be able to reach column 12. A single frame of
		// up input follows.
		Hold("Horizontal", 1f, 0.1f);
		while (PlayerController.playerX < 12)
			Hold("Horizontal", 1f, Engine.FrameTime);
		Hold("Vertical", 1f, Engine.FrameTime);
		Say($"Held right, then up: tank {Tank()}");

		Engine.Run(2.5f);
		Say($"Enemies spawned {GameLevelProgress.AIalreadySpawned}, alive {GameLevelProgress.AIAlive}, left {GameLevelProgress.aiCount}: {Enemies()}");
		for (int i = 0; i < 4; i++)
		{
			Engine.Run(0.5f);
			Say($"Enemies: {Enemies()}; enemy bullets in flight {GameObject.FindGameObjectsWithTag("Bullet").Count(b => b.GetComponent<BulletController>().AIOwner)}");
		}

		int lives = GameLevelProgress.playerLifes;
		// Presses fire every quarter second until the first point is scored, stopping after 120
		// presses.
		for (int i = 0; i < 120 && GameLevelProgress.score == 0; i++)
		{
			input.PressButton("Fire1");
			Engine.Run(0.25f);
		}
		Say($"Firing up the middle: score {GameLevelProgress.score}, kills {GameLevelProgress.FirstAIDead}/{GameLevelProgress.SecondAIDead}/{GameLevelProgress.ThirdAIDead}/{GameLevelProgress.FourthAIDead}, " +
			$"alive {GameLevelProgress.AIAlive}, left {GameLevelProgress.aiCount}, lives {GameLevelProgress.playerLifes}; {Enemies()}");

		// Uses the same loop, allowing up to 240 presses, until BonusesManager.bonusSpawned gets
		// its first entry. Index 0 is read right after, so a bonus must have appeared by then.
		for (int i = 0; i < 240 && BonusesManager.bonusSpawned.Count == 0; i++)
		{
			input.PressButton("Fire1");
			Engine.Run(0.25f);
		}
		Say($"Bonus dropped by a hit carrier: {string.Join(" ", BonusesManager.bonusSpawned.Select(b => b.name + " at " + b.transform.position))}; score {GameLevelProgress.score}, kills {GameLevelProgress.FirstAIDead}, lives {GameLevelProgress.playerLifes}, tank {Tank()}");

		var bonus = BonusesManager.bonusSpawned[0];
		lives = GameLevelProgress.playerLifes;
		// Lives are sampled again so that the report shows how they changed. The loop and the
		// report treat an x position of 3500 as the sign that the bonus was picked up.
		for (int i = 0; i < 240 && bonus.transform.position.x != 3500f; i++)
		{
			input.PressButton("Fire1");
			Engine.Run(0.25f);
		}
		Say($"Bonus picked up (moved off the field: {bonus.transform.position.x == 3500f}) by the {(bonus.GetComponent<BonusesTrigger>().playerPicked ? "player" : "enemy")}: " +
			$"score {GameLevelProgress.score}, lives {lives} -> {GameLevelProgress.playerLifes}, tank {Tank()}, controls {PlayerController.permissionActions}");
		Engine.Run(3.5f);
		Say($"After the respawn animation: controls {PlayerController.permissionActions}, tank level {GameLevelProgress.playerTankLevel}, shield {player.transform.GetChild(1).GetComponent<Animator>().GetBool("shieldActive")}; {Enemies()}");

		var pause = Scenes.Get<Pause>("Pause");
		pause.ButtonClicked();
		// Captures the enemy list right after pausing and compares it a second later. Equal
		// strings mean that no tank changed cell, health or state while the game was paused.
		string before = Enemies();
		Engine.Run(1f);
		Say($"Paused: paused {pause.paused}, timeScale {Time.timeScale}, pause sprite {Scenes.Get("PauseSprite").activeSelf}, enemies unchanged {before == Enemies()}");
		pause.ButtonClicked();
		Engine.Run(0.5f);
		Say($"Resumed: paused {pause.paused}, timeScale {Time.timeScale}");

		var menu = Scenes.Get<MenuNavigate>("MenuNavigate");
		menu.MenuClicked();
		// Runs one frame so the menu's labels and active flags are read after MenuClicked has
		// taken effect.
		Engine.Frame();
		Say($"Menu: shown {Scenes.Get("MenuUI").activeSelf}, paused {pause.paused}, items '{Scenes.Get<Text>("ContinueText").text}', '{Scenes.Get<Text>("PlayAgainText").text}', " +
			$"'{Scenes.Get<Text>("SelectLevelText").text}', '{Scenes.Get<Text>("CloseGameText").text}', '{Scenes.Get<Text>("BigButtonsText").text}'");
		menu.ButtonContinue();
		pause.ButtonClicked();
		Engine.Run(0.5f);
		Say($"Continue: menu shown {Scenes.Get("MenuUI").activeSelf}, paused {pause.paused}, timeScale {Time.timeScale}");

		menu.MenuClicked();
		menu.closeGame();
		Say($"Close game: question shown {Scenes.Get("AreYouSure").activeSelf} '{Scenes.Get<Text>("AreYouSureText").text}'");
		menu.AreUSureYes();
		Engine.Run(1f);
		Say($"Quit asked: {Engine.QuitAsked}");

		Say($"Exceptions logged: {Engine.ExceptionCount}");
		// Returns a non-zero exit code when any exception was logged during the run.
		return Engine.ExceptionCount == 0 ? 0 : 1;
	}
}
