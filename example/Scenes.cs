/*
 * Builds in code the objects each scene needs and the prefabs they share, and lets callers look
 * scene objects up by name. Register stores the scene order in Engine.BuildScenes, makes every
 * prefab once, and hooks SceneManager.sceneLoaded. Each load then clears the name table and runs
 * the builder chosen by the scene's name. Scene objects are made through Make, which records them
 * in that table for Get; prefabs and their children are made with Prefab and Child and are never
 * recorded. Builders wire components together by setting public fields directly, and two
 * non-public ones through SetField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code what the scene files and prefabs hold, only the objects, components,
/// tags, names and wiring that the scripts look up or use. Each scene is built in SceneManager.sceneLoaded.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Position in this array is the build index handed to Engine.BuildScenes. The names must match
	/// the cases in Register's switch, or the scene loads with nothing built.
	/// </summary>
	public static readonly string[] BuildOrder = { "Consent", "Game", "Splash", "SplashLoad", "Car" };

	/// <summary>
	/// Maps names to objects for the scene loaded last and is cleared on every load. A later Make
	/// with a name already present replaces the earlier entry, so of the four field borders only
	/// the last one is kept.
	/// </summary>
	static readonly Dictionary<string, GameObject> built = new Dictionary<string, GameObject>();
	/// <summary>
	/// Every wall part shares these two sprites, which are told apart only by name.
	/// </summary>
	static readonly Sprite brickSprite = new Sprite { name = "brick" }, steelSprite = new Sprite { name = "steel" };

	/// <summary>
	/// These are made once by MakePrefabs and kept across scene loads; BuildGame and BuildCar hand
	/// them to scene components.
	/// </summary>
	public static GameObject Bullet, ScorePopup, BulletBlow, TankBlow, Player, AIIcon, Car, Border;
	/// <summary>
	/// Enemies[k] is the tank of kind k + 1, and Bonuses holds one prefab per BonusesTrigger.Types
	/// value, in enum order.
	/// </summary>
	public static GameObject[] Enemies, Bonuses;
	/// <summary>
	/// Holds the block prefabs in map id order from 1 to 9.
	/// </summary>
	public static List<Block> Blocks;

	/// <summary>Makes the prefabs, sets the build order and builds each scene as it loads.</summary>
	public static void Register()
	{
		Engine.BuildScenes = BuildOrder;
		// Prefabs are made here, before any scene loads, because BuildGame reads Blocks, Enemies
		// and the other prefab fields while it builds.
		MakePrefabs();
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			// Clearing first means Get never returns an object left over from the previous scene.
			// A scene name that is not in the switch leaves the table empty.
			built.Clear();
			switch (scene.name)
			{
				case "Consent": BuildConsent(); break;
				case "Game": BuildGame(); break;
				case "Splash": Make("Splash").AddComponent<splashScene>(); break;
				case "SplashLoad": Make("SplashLoad").AddComponent<SplashLoad>(); break;
				case "Car": BuildCar(); break;
			}
		};
	}

	/// <summary>An object of the current scene by name, active or not.</summary>
	public static GameObject Get(string name) => built[name];
	/// <summary>
	/// Get throws KeyNotFoundException for a name not made in the current scene. The typed form
	/// returns whatever GetComponent gives for that type on the named object.
	/// </summary>
	public static T Get<T>(string name) => built[name].GetComponent<T>();

	static GameObject Make(string name, GameObject parent = null, bool active = true, bool rect = false, string tag = null)
	{
		// Creates the object with a RectTransform from the start when rect is set, rather than
		// swapping one in later.
		var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// Passing false to SetParent keeps the local position at zero under the parent instead of
		// preserving a world position.
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		if (tag != null)
			go.tag = tag;
		// The tag is set before SetActive, and the object is recorded by name only after both.
		go.SetActive(active);
		built[name] = go;
		return go;
	}

	/// <summary>
	/// Adds the component to a freshly recorded object; callers reach the object itself through the
	/// component's gameObject.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, bool active = true, bool rect = false, string tag = null) where T : Component =>
		Make(name, parent, active, rect, tag).AddComponent<T>();

	/// <summary>
	/// A UI Text on its own RectTransform object, recorded under the given name.
	/// </summary>
	static Text Label(string name, GameObject parent) => Add<Text>(name, parent, rect: true);

	/// <summary>Private [SerializeField] fields, as a scene file holds them.</summary>
	static void SetField(object target, string field, object value) =>
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

	// ---- prefabs ----

	static GameObject Prefab(string name, string tag = null, bool rect = false)
	{
		var go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		// Prefab objects go to Engine.MarkPrefab and are not recorded in the name table, so Get
		// cannot return them.
		Engine.MarkPrefab(go);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, string tag = null)
	{
		// Children are placed in local space and not recorded. Their creation order becomes their
		// sibling index, which this file and the scripts read back with GetChild.
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		if (tag != null)
			go.tag = tag;
		return go;
	}

	static BoxCollider2D Box(GameObject go, float x, float y, float w, float h, bool enabled = true)
	{
		// The offset and size are in the object's local units. Passing enabled as false creates
		// the collider switched off.
		var box = go.AddComponent<BoxCollider2D>();
		box.offset = new Vector2(x, y);
		box.size = new Vector2(w, h);
		box.enabled = enabled;
		return box;
	}

	static Block Block(GameObject go, int mapId, byte r, byte g, byte b)
	{
		var block = go.AddComponent<Block>();
		block.mapId = mapId;
		// Alpha is fixed at 255, so only r, g and b distinguish one block kind from another.
		block.colorId = new Color32(r, g, b, 255);
		return block;
	}

	/// <summary>A brick, steel or base-wall block: four 16×16 parts that bullets knock out.</summary>
	static Block WallBlock(string name, int mapId, byte r, byte g, byte b, bool steel)
	{
		var go = Prefab(name);
		var block = Block(go, mapId, r, g, b);
		go.AddComponent<WallCleanse>();
		var wall = go.AddComponent<Wall>();
		// Only steel walls are marked invulnerable; brick and base walls are not.
		wall.isInvulnarable = steel;
		// Each part is a 16×16 box centred at 8 or 24 on each axis, so the four tile the square
		// from 0 to 32. For example, the part at (24, 8) covers x 16 to 32 and y 0 to 16. Parts
		// are tagged "wall" and added to Wall.parts in the order lower left, lower right, upper
		// left, upper right.
		foreach (var (x, y) in new[] { (8f, 8f), (24f, 8f), (8f, 24f), (24f, 24f) })
		{
			var part = Child(go, "Part", x, y, "wall");
			var trigger = part.AddComponent<WallTrigger>();
			trigger.brickSprite = brickSprite;
			trigger.steelSprite = steelSprite;
			part.AddComponent<SpriteRenderer>();
			Box(part, 0f, 0f, 16f, 16f);
			wall.parts.Add(trigger);
		}
		return block;
	}

	/// <summary>Child 0 sprite (holding the gun), then the given children by index.</summary>
	static GameObject Tank(string name, string tag, float gunY)
	{
		var tank = Prefab(name, tag);
		// The sprite sits at x 32, the centre of the 64-wide collider that callers add with offset
		// 32. The gun sits gunY from the sprite: 36 for the player and -36 for enemies.
		var sprite = Child(tank, "Sprite", 32f, 0f);
		sprite.AddComponent<SpriteRenderer>();
		Child(sprite, "Gun", 0f, gunY);
		return tank;
	}

	static void MakePrefabs()
	{
		// Both explosion prefabs carry the "Blow" tag, but only TankBlow has BlowDestroyer.
		BulletBlow = Prefab("BulletBlow", "Blow");
		TankBlow = Prefab("TankBlow", "Blow");
		TankBlow.AddComponent<BlowDestroyer>();
		AIIcon = Prefab("AIIcon");

		// The score popup is a Canvas with a single Text child.
		ScorePopup = Prefab("ScorePopup", rect: true);
		ScorePopup.AddComponent<Canvas>();
		ScorePopup.AddComponent<ScoreDestroy>();
		var popupText = new GameObject("Text", typeof(RectTransform));
		popupText.transform.SetParent(ScorePopup.transform, false);
		popupText.AddComponent<Text>();

		// Each bonus is named after its type and tagged "Bonus", and gets a 32×32 collider offset
		// 16 along x. The finished array is given to every enemy's BonusesSpawn.
		Bonuses = Enum.GetValues(typeof(BonusesTrigger.Types)).Cast<BonusesTrigger.Types>().Select(type =>
		{
			var bonus = Prefab(type.ToString(), "Bonus");
			var trigger = bonus.AddComponent<BonusesTrigger>();
			trigger.type = type;
			trigger.Score = ScorePopup;
			trigger.SoundBonusPickUP = bonus.AddComponent<AudioSource>();
			Box(bonus, 16f, 0f, 32f, 32f);
			return bonus;
		}).ToArray();

		Bullet = Prefab("Bullet", "Bullet");
		Bullet.AddComponent<BulletController>();
		var bulletTrigger = Bullet.AddComponent<BulletTrigger>();
		// All three explosion fields on BulletTrigger point at the same BulletBlow prefab.
		bulletTrigger.blowforBullet = bulletTrigger.wallBlow = bulletTrigger.blowPlayer = BulletBlow;
		Box(Bullet, 0f, 0f, 8f, 8f);

		// Creation order fixes the player's children: 0 Sprite, 1 Shield, 2 Release, 3 to 5 the
		// Slot objects, 6 Boat, 7 KBS. GetChild(0).GetChild(0) below is the gun, and child 1 is
		// the shield whose Animator the session reads.
		Player = Tank("PlayerFirstTankPrefab", "Player", 36f);
		Player.AddComponent<mustBeOnPlayer>();
		// Block, WeaponController and PlayerTrigger are fetched here, not added. The code
		// therefore relies on them being present once mustBeOnPlayer is added, because their
		// fields are written straight away.
		Player.GetComponent<Block>().mapId = 4;
		Player.GetComponent<Block>().colorId = new Color32(255, 255, 0, 255);
		Player.AddComponent<Animator>();
		Box(Player, 32f, 0f, 64f, 64f);
		var shield = Child(Player, "Shield", 32f, 0f);
		shield.AddComponent<ShieldActivate>();
		shield.AddComponent<Animator>();
		var release = Child(Player, "Release", 32f, 0f);
		var releaseManager = release.AddComponent<ReleaseManager>();
		release.AddComponent<Animator>();
		releaseManager.Player = Player;
		releaseManager.shield = shield.transform;
		Child(Player, "Slot3");
		Child(Player, "Slot4");
		Child(Player, "Slot5");
		var boat = Child(Player, "Boat");
		var korablik = boat.AddComponent<KorablikBonus>();
		// The boat collider is 96×96, larger than the tank's 64×64 box, and starts switched off.
		Box(boat, 32f, 0f, 96f, 96f, false);
		var kbs = Child(Player, "KBS");
		korablik.KBS = kbs.AddComponent<SpriteRenderer>();
		korablik.KBS.enabled = false;
		var weapon = Player.GetComponent<WeaponController>();
		weapon.bulletPrefab = Bullet;
		weapon.gun = Player.transform.GetChild(0).GetChild(0);
		var playerTrigger = Player.GetComponent<PlayerTrigger>();
		playerTrigger.blow = TankBlow;
		playerTrigger.RELEASETHEKRAKEN = releaseManager;
		playerTrigger.playerExplosion = Player.AddComponent<AudioSource>();

		// Kinds 1 to 4: basic, fast, fast-firing, armoured.
		Enemies = new[] { 1, 1, 1, 4 }.Select((health, i) =>
		{
			// The index i gives both the name suffix and tankLevel, so EnemyTank4 has level 4 and
			// health 4. The children follow in order: 0 Sprite with its gun, 1 Boat, 2 BoatSprite,
			// 3 to 5 the Slot objects, 6 Shield.
			var enemy = Tank("EnemyTank" + (i + 1), "Enemy", -36f);
			var ai = enemy.AddComponent<AIMovement>();
			ai.gun = enemy.transform.GetChild(0).GetChild(0);
			ai.bulletPrefab = Bullet;
			var trigger = enemy.AddComponent<AITrigger>();
			trigger.tankLevel = i + 1;
			trigger.health = health;
			trigger.blow = TankBlow;
			trigger.Score = ScorePopup;
			enemy.AddComponent<BonusesSpawn>().BonusPrefabs = Bonuses;
			enemy.AddComponent<EnemyPistoletBonus>();
			enemy.AddComponent<Animator>();
			Box(enemy, 32f, 0f, 64f, 64f);
			var enemyBoat = Child(enemy, "Boat");
			enemyBoat.AddComponent<KorablikBonus>();
			Box(enemyBoat, 32f, 0f, 96f, 96f, false);
			Child(enemy, "BoatSprite", 32f, 0f).AddComponent<SpriteRenderer>().enabled = false;
			Child(enemy, "Slot3");
			Child(enemy, "Slot4");
			Child(enemy, "Slot5");
			Child(enemy, "Shield", 32f, 0f).AddComponent<Animator>();
			return enemy;
		}).ToArray();

		var spawnPoint = Prefab("SpawnPoint");
		var wood = Prefab("Wood");
		// The wood collider is on a child named Leaves, tagged "Wood" and placed at (16, 16).
		// Water and Base instead put a box offset (16, 16) on the object itself; both layouts
		// cover the cell from 0 to 32.
		Box(Child(wood, "Leaves", 16f, 16f, "Wood"), 0f, 0f, 32f, 32f);
		var water = Prefab("Water", "Water");
		water.AddComponent<WaterClear>();
		Box(water, 16f, 16f, 32f, 32f);
		var escalator = Prefab("Escalator");
		var baseBlock = Prefab("Base");
		baseBlock.AddComponent<BaseTrigger>();
		baseBlock.AddComponent<Animator>();
		Box(baseBlock, 16f, 16f, 32f, 32f);
		// The player prefab's Block fills slot 4, and BaseWall reuses the wall builder with id 5.
		// BuildGame hands this list to Loader.
		Blocks = new List<Block>
		{
			WallBlock("Brick", 1, 180, 80, 20, false),
			WallBlock("Steel", 2, 200, 200, 200, true),
			Block(spawnPoint, 3, 0, 255, 255),
			Player.GetComponent<Block>(),
			WallBlock("BaseWall", 5, 255, 120, 0, false),
			Block(wood, 6, 0, 160, 0),
			Block(water, 7, 0, 80, 255),
			Block(escalator, 8, 255, 0, 255),
			Block(baseBlock, 9, 255, 255, 255),
		};

		// Plain prefabs used only by the Car scene's Game component.
		Car = Prefab("Car");
		Border = Prefab("Border");
	}

	// ---- scenes ----

	static void BuildConsent()
	{
		// Both consent scripts sit on the object named Consent. isPrivacyPolicyAccepted holds the
		// panel and the LoadGameAfterPP, which in turn holds the OK button.
		var panel = Make("PrivacyPolicy");
		var button = Add<Button>("OkButton", panel);
		var consent = Make("Consent");
		var load = consent.AddComponent<LoadGameAfterPP>();
		load.ppB = button;
		var check = consent.AddComponent<isPrivacyPolicyAccepted>();
		check.loadGameAfterPP = load;
		check.PP = panel;
	}

	static void BuildCar()
	{
		// The Car scene gets the Border and Car prefabs, plus a SceneLink naming the Game scene.
		var game = Add<Game>("Game");
		game.borderPrefab = Border;
		game.ourCarPrefab = Car;
		Add<SceneLink>("SceneLink").SceneName = "Game";
	}

	static Button StateButton(string name, GameObject parent)
	{
		// Child 0 is the pressed image and child 1 the big pressed image, both inactive. Pause and
		// PlayerInput take them by these indices.
		var button = Add<Button>(name, parent, rect: true);
		Make(name + " Clicked", button.gameObject, false, true);
		Make(name + " BigClicked", button.gameObject, false, true);
		return button;
	}

	static GameObject Counter(string name, GameObject parent)
	{
		// A counter is a Canvas object with a Text child named after it plus " Text".
		var go = Make(name, parent, rect: true);
		go.AddComponent<Canvas>();
		Label(name + " Text", go);
		return go;
	}

	static void BuildGame()
	{
		// Each sound is a recorded object with an AudioSource. The tag lets scripts find it, and
		// the untagged ones are handed over through fields instead.
		AudioSource Sound(string name, string tag = null) => Add<AudioSource>(name, tag: tag);
		Sound("Sound - SMove", "SMove");
		Sound("Sound - Explosion", "Explosion");
		Sound("Sound - DieAI", "SoundDieAI");
		Sound("Sound - SpawnBonus", "SoundSpawnBonus");
		Sound("Sound - InvulBrickHitted", "InvulBrickHitted");
		Sound("Sound - BrickHitted", "BrickHitted");
		Sound("Sound - PlayerMove", "PlayerMove");
		Sound("Sound - BulletFired");

		var mainCam = Add<Camera>("Main Camera");
		// An orthographic size of 450 makes the view 900 units tall, since the size is half the
		// vertical extent.
		mainCam.orthographicSize = 450f;
		var cartridge = Make("Cartridge");
		cartridge.transform.position = new Vector3(0f, 1200f, 100f);
		var cartCam = Add<Camera>("Cartridge Camera", active: false);
		// The cartridge camera starts inactive and, when on, draws into the top half of the
		// screen, from 0.5 to 1 in viewport height.
		cartCam.rect = new Rect(0f, 0.5f, 1f, 0.5f);
		var onCartridge = cartCam.gameObject.AddComponent<CameraOnCartridge>();
		onCartridge.mainCam = mainCam;
		onCartridge.forCartridge = cartCam;
		onCartridge.Cartridge = cartridge;

		// Field borders: there is no camera to make a bullet invisible, so these stop it.
		foreach (var (x, y, w, h) in new[] { (-16f, 416f, 32f, 900f), (848f, 416f, 32f, 900f), (416f, -16f, 900f, 32f), (416f, 848f, 900f, 32f) })
		{
			var border = Make("Border");
			border.transform.position = new Vector3(x, y, 0f);
			border.AddComponent<BorderTrigger>();
			Box(border, 0f, 0f, w, h);
		}

		// UI
		var canvas = Make("Canvas", rect: true);
		canvas.AddComponent<Canvas>();
		var cameraLook = Make("MainCameraLook");
		var nintendo = Add<Image>("NintendoScreen", canvas, rect: true);
		var pauseButton = StateButton("PauseButton", canvas);
		var menuButton = StateButton("MenuButton", canvas);
		var fire1 = StateButton("FireButton1", canvas);
		var fire2 = StateButton("FireButton2", canvas);
		fire1.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 400f);
		var joystick = Add<Joystick>("Joystick", canvas, rect: true, tag: "Joystick");
		joystick.bgImg = Add<Image>("JoystickBackground", joystick.gameObject, rect: true);
		joystick.bgImg.rectTransform.sizeDelta = new Vector2(200f, 200f);
		joystick.joystickIMg = Add<Image>("JoystickKnob", joystick.bgImg.gameObject, rect: true);
		// All eight joystick highlight objects start inactive.
		joystick.LeftClickJoystick = Make("Left", joystick.gameObject, false);
		joystick.RightClickJoystick = Make("Right", joystick.gameObject, false);
		joystick.UpClickJoystick = Make("Up", joystick.gameObject, false);
		joystick.DownClickJoystick = Make("Down", joystick.gameObject, false);
		joystick.BigLeftClickJoystick = Make("BigLeft", joystick.gameObject, false);
		joystick.BigRightClickJoystick = Make("BigRight", joystick.gameObject, false);
		joystick.BigUpClickJoystick = Make("BigUp", joystick.gameObject, false);
		joystick.BigDownClickJoystick = Make("BigDown", joystick.gameObject, false);

		var hudPanel = Make("Interface", canvas, rect: true);
		var lives = Label("Lives", hudPanel);
		var levelText = Label("Level", hudPanel);
		var pauseSprite = Make("PauseSprite", canvas, false, true);
		var gameOverSprite = Make("GameOverSprite", canvas, rect: true);
		// The game-over sprite starts active and carries GameOverSprite, while the pause sprite
		// and loading screen start hidden.
		gameOverSprite.AddComponent<GameOverSprite>();
		var loading = Make("Loading", canvas, false, true);
		var fps = Add<FPSCounter>("FPS", canvas, rect: true);
		fps.fpsTexfield = Label("FPS Text", fps.gameObject);

		// In-game menu
		var menuBackground = Make("MenuBackground", canvas, false, true);
		var menuUI = Make("MenuUI", canvas, false, true);
		var continueButton = Add<Button>("Continue", menuUI, rect: true);
		var buttonsText = Label("BigButtonsText", menuUI);
		var soundToggle = Add<Toggle>("SoundToggle", menuUI, rect: true);
		var areYouSure = Make("AreYouSure", canvas, false, true);
		var playAgain = Make("PlayLevelAgain", canvas, false, true);
		var adsMenu = Make("AdsMenu", canvas, false, true);
		var buttonsForPeople = Make("ButtonsForPeople", canvas, false, true);

		// Level picker: buttons "1" and "36" hold their number at child 1 and 0, the others at child 2;
		// the others are locked until ButtonEnabler unlocks them.
		var picker = Make("LevelPicker", canvas, false, true);
		picker.AddComponent<ResetBonuses>();
		for (int level = 1; level <= 36; level++)
		{
			// Each button is recorded under its bare number, so Get("1") returns the level-1
			// button. Level 36 gets neither an image nor Enabled and Disabled children, so its
			// number label is child 0.
			var button = Add<Button>(level.ToString(), picker, rect: true);
			button.interactable = level == 1 || level == 36;
			var enabler = button.gameObject.AddComponent<ButtonEnabler>();
			if (level == 1)
				Make("Image 1", button.gameObject, rect: true);
			else if (level != 36)
			{
				enabler.enabled = Make("Enabled " + level, button.gameObject, rect: true);
				enabler.disabled = Make("Disabled " + level, button.gameObject, rect: true);
			}
			Label("Number " + level, button.gameObject).text = level.ToString();
		}

		var pause = Add<Pause>("Pause");
		pause.soundPause = Sound("Sound - Pause");
		pause.gameStart = Sound("Sound - Unpause");
		pause.pauseSprite = pauseSprite;
		// These are children 0 and 1 that StateButton made, and clicking the pause button calls
		// the same ButtonClicked the session uses.
		pause.pauseButtonClicked = pauseButton.transform.GetChild(0).gameObject;
		pause.BigPauseButtonClicked = pauseButton.transform.GetChild(1).gameObject;
		pauseButton.onClick.AddListener(pause.ButtonClicked);

		// Score, game-over and hi-score screens
		var scoreScreen = Make("ScoreScreen", canvas, false, true);
		var gameOverScreen = Make("GameOverScreen", canvas, false, true);
		var recordScreen = Make("RecordScreen", canvas, false, true);
		// The score screen starts hidden. ScreenScore gets a counter and a points label for each
		// of the four enemy kinds, the totals, and the screens it can switch to.
		var score = scoreScreen.AddComponent<ScreenScore>();
		score.FirstAIDead = Counter("FirstAIDead", scoreScreen);
		score.SecondAIDead = Counter("SecondAIDead", scoreScreen);
		score.ThirdAIDead = Counter("ThirdAIDead", scoreScreen);
		score.FourthAIDead = Counter("FourthAIDead", scoreScreen);
		score.AllScore = Counter("AllScore", scoreScreen);
		score.AllAIDead = Counter("AllAIDead", scoreScreen);
		score.FAIPts = Label("FirstAIPoints", scoreScreen);
		score.SAIPts = Label("SecondAIPoints", scoreScreen);
		score.TAIPts = Label("ThirdAIPoints", scoreScreen);
		score.FrthAIPts = Label("FourthAIPoints", scoreScreen);
		score.HiScore = Label("ScoreHiScore", scoreScreen);
		score.GameOverScreen = gameOverScreen;
		score.Interface = hudPanel;
		score.ScoreScreen = scoreScreen;
		score.Loading = loading;
		score.soundScore = Sound("Sound - Score");

		// The level's scripts, turned on by GameStart once the banner is over.
		var scripts = Make("Scripts", active: false);
		var mapObject = Make("Map", scripts);
		var loader = mapObject.AddComponent<Loader>();
		// Loader gets the shared Blocks list, and Map gets the loader together with the UI objects
		// it positions.
		loader.blocks = Blocks;
		var map = mapObject.AddComponent<Map>();
		map.loader = loader;
		map.Pause = pauseButton;
		map.Menu = menuButton;
		map.canvas = canvas;
		map.mainCameraLook = cameraLook;
		map.interfacePos = hudPanel;
		var spawn = Add<SpawnManager>("SpawnManager", scripts);
		// One composition of 20 tanks for each of the 35 level numbers: the two made up here, in turn.
		var compositions = new[] { new[] { 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0 }, new[] { 0, 1, 0, 2, 0, 1, 0, 3, 0, 0, 1, 0, 2, 0, 0, 1, 0, 3, 0, 0 } };
		for (int level = 1; level <= 35; level++)
		{
			var data = Add<LevelData>("Level " + level, spawn.gameObject);
			// (level - 1) % 2 picks the first composition for odd levels and the second for even
			// ones. Each entry k selects Enemies[k]. The first composition has 16 tanks of kind 1
			// and 4 of kind 2. The second has 12 of kind 1, 4 of kind 2, 2 of kind 3, and 2 of
			// kind 4 at positions 7 and 17.
			data.tankPrefabs.AddRange(compositions[(level - 1) % 2].Select(k => Enemies[k]));
			spawn.levels.Add(data);
		}
		Add<InterfaceAI>("InterfaceAI", scripts).InterfAITank = AIIcon;
		var manager = Make("GameManager", scripts);
		var progress = manager.AddComponent<GameLevelProgress>();
		progress.ScreenScore = scoreScreen;
		progress.PlayController = scripts;
		progress.GameOverSprite = gameOverSprite;
		progress.adsMenu = adsMenu;
		// The two ads buttons call GameLevelProgress directly through their onClick lists.
		Add<Button>("AdsYes", adsMenu, rect: true).onClick.AddListener(progress.adsYes);
		Add<Button>("AdsNo", adsMenu, rect: true).onClick.AddListener(progress.adsNo);
		progress.menuBtn = menuButton;
		progress.pauseBtn = pauseButton;
		manager.AddComponent<BonusesManager>();
		manager.AddComponent<BaseManager>();
		var input = Add<PlayerInput>("PlayerInput", scripts);
		// PlayerInput takes the pressed images of both fire buttons by StateButton's child
		// indices.
		input.ButtonFireClicked = fire1.transform.GetChild(0).gameObject;
		input.BigButtonFireClicked = fire1.transform.GetChild(1).gameObject;
		input.ButtonFireClicked2 = fire2.transform.GetChild(0).gameObject;
		input.BigButtonFireClicked2 = fire2.transform.GetChild(1).gameObject;
		var hud = Add<InterfaceLevelsNDLifes>("HUD", scripts);
		hud.PlayerLifes = lives;
		hud.CurrentLevel = levelText;

		var gameOver = gameOverScreen.AddComponent<GameOver>();
		gameOver.loader = loader;
		gameOver.ScreenScore = scoreScreen;
		gameOver.HighScore = recordScreen;
		gameOver.Loading = loading;
		gameOver.gameOver = Sound("Sound - GameOver");
		gameOver.SoundHighScore = Sound("Sound - HiScore");
		// DisableMenuPause on the game-over screen holds the menu and pause buttons and three
		// cartridge images.
		var disable = gameOverScreen.AddComponent<DisableMenuPause>();
		disable.menuBtn = menuButton;
		disable.pauseBtn = pauseButton;
		disable.Catrige1 = Add<Image>("Cartridge1", gameOverScreen, rect: true);
		disable.Catrige2 = Add<Image>("Cartridge2", gameOverScreen, rect: true);
		disable.Catrige3 = Add<Image>("Cartridge3", gameOverScreen, rect: true);
		var hiScore = recordScreen.AddComponent<HiScore>();
		hiScore.loader = loader;
		hiScore.gameOverScreen = gameOverScreen;
		hiScore.Score = Label("RecordScore", recordScreen);

		// Start banner
		var banner = Make("StartLevel", canvas, rect: true);
		var gameStart = Add<GameStart>("GameStart");
		gameStart.StartLevel = banner;
		gameStart.currLevel = Label("BannerText", banner);
		gameStart.Upper = Make("UpperBar", banner, rect: true).GetComponent<RectTransform>();
		gameStart.Bottom = Make("BottomBar", banner, rect: true).GetComponent<RectTransform>();
		gameStart.menuBackground = menuBackground;
		gameStart.menuChangeLevel = picker;
		gameStart.ButtonsForPeople = buttonsForPeople;
		gameStart.menuButton = menuButton;
		gameStart.pauseButton = pauseButton;
		// fire1Button and Fire both refer to the first fire button, and fire2Button and
		// FireTILLENDOFTIMES both refer to the second.
		gameStart.fire1Button = fire1;
		gameStart.fire2Button = fire2;
		gameStart.Fire = fire1;
		gameStart.FireTILLENDOFTIMES = fire2;
		gameStart.Scripts = scripts;
		gameStart.GameStartSound = Sound("Sound - GameStart");

		var navigate = Add<MenuNavigate>("MenuNavigate");
		navigate.gameoverSprite = gameOverSprite;
		navigate.pauseSprite = pauseSprite;
		navigate.canvas = canvas;
		navigate.mainCameraLook = cameraLook;
		navigate.interfacePos = hudPanel;
		navigate.scoreScreen = scoreScreen;
		navigate.gameOverScreen = gameOverScreen;
		navigate.recordScreen = recordScreen;
		navigate.gameStart = gameStart.gameObject;
		navigate.FireButton1 = fire1.gameObject;
		navigate.FireButton2 = fire2.gameObject;
		navigate.NintendoScreen = nintendo;
		// The two screen sprites are empty and distinguished only by name.
		navigate.NintendoScreenBig = new Sprite { name = "big" };
		navigate.NintendoScreenStandart = new Sprite { name = "standard" };
		navigate.menuBackground = menuBackground;
		navigate.menuUI = menuUI;
		navigate.menuAreUSure = areYouSure;
		navigate.menuPlayLevelAgain = playAgain;
		navigate.menuChangeLevel = picker;
		navigate.menuADS = adsMenu;
		navigate.Loading = loading;
		navigate.scriptPause = pause;
		// soundToogle is not public, so it is set through reflection.
		SetField(navigate, "soundToogle", soundToggle);
		navigate.TextButtons = buttonsText;
		navigate.scriptJoystick = joystick;
		navigate.PauseButton = pauseButton;
		navigate.MenuButton = menuButton;
		navigate.Continue = continueButton;
		navigate.Fire = fire1;
		navigate.FireTILLENDOFTIMES = fire2;
		navigate.ButtonsForPeople = buttonsForPeople;
		// The HUD's level-button handler works through this MenuNavigate.
		hud.ButtonClicked = navigate;

		var texts = Add<GameLocalisation>("GameLocalisation");
		texts.Menu = Label("MenuTitle", menuUI);
		texts.Continue = Label("ContinueText", continueButton.gameObject);
		texts.PlayAgain = Label("PlayAgainText", menuUI);
		texts.SelectLevel = Label("SelectLevelText", menuUI);
		texts.bigButtons = buttonsText;
		texts.CloseGame = Label("CloseGameText", menuUI);
		texts.currWorld = Label("CurrentWorldText", menuUI);
		texts.changeWorld = Label("ChangeWorldText", menuUI);
		texts.AreUSure = Label("AreYouSureText", areYouSure);
		texts.Yes = Label("YesText", areYouSure);
		texts.No = Label("NoText", areYouSure);
		texts.PlayAgainSure = Label("PlayAgainSureText", playAgain);
		texts.YesPlayAgain = Label("YesPlayAgainText", playAgain);
		texts.NoPlayAgain = Label("NoPlayAgainText", playAgain);
		// wordsText is not public; it receives the five WorldName labels in order 1 to 5.
		SetField(texts, "wordsText", Enumerable.Range(1, 5).Select(i => Label("WorldName" + i, menuUI)).ToArray());

		var aspect = Add<CameraAspect>("CameraAspect");
		aspect.bigButtons = navigate;
		aspect.camera = mainCam;
		aspect.textA = Label("AspectText", canvas);
		aspect.gameStart2 = gameStart.gameObject;

		// The world menu is built last because it needs the GameStart, both cameras and the Pause
		// made above.
		BuildWorldMenu(gameStart, mainCam.gameObject, cartCam.gameObject, pause);
	}

	static void BuildWorldMenu(GameStart gameStart, GameObject mainCam, GameObject cartCam, Pause pause)
	{
		// Starts inactive and becomes GameStart's world menu.
		var menu = Make("WorldMenu", active: false, rect: true);
		gameStart.menuWordUI = menu;
		var init = menu.AddComponent<InitializeMenu>();
		init.ExitFromGame = Make("ExitFromGame", menu, false, true);
		init.Exit = Make("Exit", menu, rect: true);
		init.Qcoin = Make("Qcoin", menu, rect: true);
		init.soundToogle = Add<Toggle>("MenuSoundToggle", menu, rect: true);
		init.PassedPercent = Label("PassedPercent", menu);
		init.Hiscore = Label("Hiscore", menu);
		menu.AddComponent<MainMenu>();
		menu.AddComponent<ShowInterstitialFromCode>();
		// ExitScript sits on the exit question, which starts hidden.
		init.ExitFromGame.AddComponent<ExitScript>();

		var prompt = Make("RatePrompt", menu, false, true);
		// The prompt starts hidden; both RateMessage and RateMessageControl refer to this same
		// object.
		prompt.AddComponent<RateMessage>().RateMessageObject = prompt;
		menu.AddComponent<RateMessageControl>().RateMessage = prompt;
		var texts = menu.AddComponent<MenuLocalisation>();
		texts.Passed = Label("PassedText", menu);
		texts.Score = Label("ScoreText", menu);
		texts.ChooseCartridge = Label("ChooseCartridgeText", menu);
		texts.closeGame = Label("CloseGameQuestion", init.ExitFromGame);
		texts.Yes = Label("ExitYes", init.ExitFromGame);
		texts.No = Label("ExitNo", init.ExitFromGame);
		texts.RateMenu = Label("RateText", prompt);
		texts.YesBtn = Label("RateYes", prompt);
		texts.NoBtn = Label("RateNo", prompt);

		var worlds = Make("WorldButtons", menu, rect: true);
		// The world buttons are made with new GameObject rather than Make, so their names 1 to 5
		// stay out of the table and Get("1") still returns the level-1 picker button.
		for (int w = 1; w <= 5; w++)
			new GameObject(w.ToString(), typeof(RectTransform)).transform.SetParent(worlds.transform, false);

		// The carousel starts inactive. C1 to C5 and CR1 to CR5 are recorded, so the session can
		// read C3's position.
		var carousel = Make("Carousel", menu, false, true);
		var move = carousel.AddComponent<CartridgeMove>();
		GameObject Cart(string name) => Make(name, carousel, rect: true);
		move.frstC = Cart("C1");
		move.scndC = Cart("C2");
		move.thrdC = Cart("C3");
		move.frthC = Cart("C4");
		move.ffthC = Cart("C5");
		move.frstCR = Cart("CR1");
		move.scndCR = Cart("CR2");
		move.thrdCR = Cart("CR3");
		move.frthCR = Cart("CR4");
		move.ffthCR = Cart("CR5");
		move.leftArrow = Add<Animator>("LeftArrow", menu, rect: true);
		move.rightArrow = Add<Animator>("RightArrow", menu, rect: true);
		var animator = Add<Animator>("CarouselAnimator", menu, rect: true);
		// The carousel animator starts disabled; WaitTillCameraOnCartridge receives its object
		// below.
		animator.enabled = false;
		// WorldChoosen and WaitTillCameraOnCartridge share these three labels.
		var labels = new[] { Label("CartridgeLabel1", menu), Label("CartridgeLabel2", menu), Label("CartridgeLabel3", menu) };
		var chosen = carousel.AddComponent<WorldChoosen>();
		chosen.fstC = labels[0];
		chosen.sndC = labels[1];
		chosen.trdC = labels[2];
		var wait = menu.AddComponent<WaitTillCameraOnCartridge>();
		wait.frstC = labels[0];
		wait.scndC = labels[1];
		wait.thrdC = labels[2];
		wait.ScriptCartridge = carousel;
		wait.AnimatorGameObject = animator.gameObject;
		wait.mainCam = mainCam;
		wait.CartridgeCam = cartCam;
		wait.scriptPause = pause;
	}
}
