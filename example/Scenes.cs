/*
 * Register must run before either scene builder: it names the four layers, maps the scene names to
 * StartScreen and Game in Host.Scenes, and builds the five pickup prefabs, which Game later adds
 * to its "All" pool (pickups is null until then). Each builder places scene objects at the top
 * level and prefab objects under an inactive holder. It then joins them by setting component
 * fields, using reflection for the fields that are not public. The private helpers share fixed
 * conventions: textures load from "Textures/", sounds from "Audio/", and pooled prefabs are later
 * spawned by their object name.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds in code what the engine would load from the scene files and prefabs: the project's
/// layers, the power-up pickups under Resources, and the scenes StartScreen and Game. Prefabs of a
/// scene are built under an inactive object, as the engine keeps them out of play.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layers 8 to 11; GroundLayer also becomes the player's ground mask, 1 &lt;&lt; 8 = 256.
	/// </summary>
	public const int GroundLayer = 8;
	public const int PlayerLayer = 9;
	public const int TrapLayer = 10;
	public const int CollectableLayer = 11;

	/// <summary>
	/// Each entry is a pickup's object name and its PowerupPickup.Name, and picks its icon
	/// "Textures/Level/Pickup_" + entry; pickups keeps the same order.
	/// </summary>
	private static readonly string[] powerUps = { "Superman", "Star", "Timefreeze", "Teleport", "CoinMagnet" };
	private static GameObject[] pickups;

	/// <summary>
	/// Once per process: layer names, the scene builders and the pickup prefabs.
	/// </summary>
	public static void Register()
	{
		// These strings must match the names IgnoreCollision is given in Game ("Ground", "Trap").
		LayerMask.SetLayerName(GroundLayer, "Ground");
		LayerMask.SetLayerName(PlayerLayer, "Player");
		LayerMask.SetLayerName(TrapLayer, "Trap");
		LayerMask.SetLayerName(CollectableLayer, "Collectable");
		Host.Scenes["StartScreen"] = StartScreen;
		Host.Scenes["Game"] = Game;

		// DontDestroyOnLoad keeps the inactive holder, and so every pickup under it, alive across
		// scene loads; Game's pool can then still reach them after StartScreen is replaced.
		GameObject holder = Holder("PowerUpPrefabs");
		Object.DontDestroyOnLoad(holder);
		pickups = new GameObject[powerUps.Length];
		for (int i = 0; i < powerUps.Length; i++)
		{
			// Make gives the pickup the holder's layer, so the layer is set to CollectableLayer
			// right after.
			GameObject pickup = Make(powerUps[i], 0f, 0f, holder);
			pickup.tag = "PowerUp";
			pickup.layer = CollectableLayer;
			PowerupPickup data = pickup.AddComponent<PowerupPickup>();
			data.Name = powerUps[i];
			data.Icon = AddSprite(pickup, "Level/Pickup_" + powerUps[i]).sprite;
			Box(pickup, 0.6f, 0.6f, true);
			Resources.Register("Prefabs/Level/PowerUps/", pickup);
			pickups[i] = pickup;
		}
	}

	/// <summary>
	/// Every menu is built under MenuManager, and all except MainMenu are switched off once their
	/// parts are attached. Both scroll containers share the one UIDragCamera on the main camera.
	/// </summary>
	public static void StartScreen()
	{
		GameObject camera = MainCamera();
		UIDragCamera dragCamera = camera.AddComponent<UIDragCamera>();
		Make("GameManager", 0f, 0f).AddComponent<GameManager>();
		Make("TouchManager", 0f, 0f).AddComponent<TouchManager>();
		GameObject music = Make("MusicPlayer", 0f, 0f);
		music.AddComponent<AudioSource>().clip = Sound("Music/Menu");
		music.AddComponent<MusicPlayer>().FadeDuration = 1f;
		GameObject prefabs = Holder("Prefabs");

		GameObject menus = Make("MenuManager", 0f, 0f);
		menus.AddComponent<MenuManager>();

		GameObject mainMenu = Make("MainMenu", 0f, 0f, menus);
		GameObject logo = Make("Logo", 0f, 3f, mainMenu);
		AddSprite(logo, "UI/Panel");
		logo.AddComponent<AudioSource>().playOnAwake = false;
		logo.AddComponent<AnimatedAudio>();

		GameObject achievments = Make("AchievmentMenu", 0f, 0f, menus);
		AchievmentMenu achievmentMenu = achievments.AddComponent<AchievmentMenu>();
		achievmentMenu.Header = AddSprite(Make("Header", 0f, 4.4f, achievments), null);
		achievmentMenu.CloseButton = Button<TouchButton>(achievments, "Button_Close", 2.4f, 4.4f);
		achievmentMenu.ScrollContainer = ScrollContainer(achievments, "AchievmentList", dragCamera);
		// The row is built once under the inactive "Prefabs" holder, and the menu gets its
		// UIAchievmentElement component rather than the object.
		GameObject achievmentElement = Element<UIAchievmentElement>(prefabs, "AchievmentElement");
		UIAchievmentElement row = achievmentElement.GetComponent<UIAchievmentElement>();
		row.AchievmentIcon = AddSprite(Make("Icon", -2.3f, 0f, achievmentElement), null);
		row.Name = Text(achievmentElement, "Name", -0.5f, 0.3f);
		row.Describtion = Text(achievmentElement, "Describtion", -0.5f, -0.1f);
		row.Reward = Text(achievmentElement, "Reward", -0.5f, -0.4f);
		row.Hook = AddSprite(Make("Hook", 2.3f, 0f, achievmentElement), "UI/Toggle_On");
		achievmentMenu.AchievmentElementPrefab = row;
		// It is switched off only after its children and fields are set, so at start only MainMenu
		// and its logo show.
		achievments.SetActive(false);

		GameObject upgrades = Make("UpgradeMenu", 0f, 0f, menus);
		UpgradeMenu upgradeMenu = upgrades.AddComponent<UpgradeMenu>();
		upgradeMenu.ScrollContainer = ScrollContainer(upgrades, "UpgradeList", dragCamera);
		GameObject upgradeElement = Element<UIUpgradeElement>(prefabs, "UpgradeElement");
		UIUpgradeElement upgradeRow = upgradeElement.GetComponent<UIUpgradeElement>();
		upgradeRow.Icon = AddSprite(Make("Icon", -2.3f, 0f, upgradeElement), null);
		upgradeRow.Name = Text(upgradeElement, "Name", -1.2f, 0.35f);
		upgradeRow.Describtion = Text(upgradeElement, "Describtion", -1.2f, 0f);
		upgradeRow.Price = Text(upgradeElement, "Price", 1.2f, -0.35f);
		// 0.25 is the cell size; Bar scales the whole LevelProgress object by it.
		upgradeRow.LevelProgress = Bar(Make("LevelProgress", -1.2f, -0.35f, upgradeElement), 0.25f);
		upgradeRow.ToggleButton = ToggleButton(upgradeElement, 2.2f, 0f);
		// The label is a child of the toggle button, placed at the button's own position so it
		// sits on it.
		upgradeRow.ButtonName = Text(upgradeRow.ToggleButton.gameObject, "ButtonName", 2.2f, 0f);
		upgradeMenu.UpgradeElementPrefab = upgradeRow;
		upgrades.SetActive(false);

		GameObject customize = Make("CustomizeMenu", 0f, 0f, menus);
		// Ted is the figure shown in the customize menu; it gets the same skeleton and
		// EquipmentManager as the player in Game.
		GameObject ted = Make("Ted", 0f, -1f, customize);
		Skeleton(ted);
		ted.AddComponent<EquipmentManager>();
		customize.AddComponent<Customizer>().Ted = ted;
		customize.SetActive(false);

		GameObject devDeal = Make("DevDealMenu", 0f, 0f, menus);
		DevDealMenu devDealMenu = devDeal.AddComponent<DevDealMenu>();
		devDealMenu.ToggleButton = ToggleButton(devDeal, 0f, -3f);
		devDealMenu.ButtonLabel = Text(devDealMenu.ToggleButton.gameObject, "ButtonLabel", 0f, -3f);
		devDealMenu.SupportUs = Text(devDeal, "SupportUs", 0f, 3f);
		devDealMenu.DescribtionLabel = Text(devDeal, "Describtion", 0f, 2f);
		devDealMenu.Deal = AddSprite(Make("Deal", 0f, 0.5f, devDeal), null);
		devDealMenu.ThankYou = Make("ThankYou", 0f, -1.5f, devDeal);
		AddSprite(devDealMenu.ThankYou, null);
		devDeal.SetActive(false);

		AchievmentPopup();
		Make("FacebookLoader", 0f, 0f).AddComponent<Facebook.IOSFacebookLoader>();
	}

	/// <summary>
	/// Pooled prefabs are built first, then the two pools, the UI, the player and the level. Fields
	/// such as Boost.EffectPrefab and PowerUpManager.HintPrefab point at objects inside the pools,
	/// and PowerUp spawns its effects from "Level" by prefab name.
	/// </summary>
	public static void Game()
	{
		MainCamera();
		Make("GameManager", 0f, 0f).AddComponent<GameManager>();
		Make("TouchManager", 0f, 0f).AddComponent<TouchManager>();
		GameObject prefabs = Holder("Prefabs");

		GameObject hint = Make("PowerupHint", 0f, 1f, prefabs);
		PowerupHint powerupHint = hint.AddComponent<PowerupHint>();
		powerupHint.Name = Text(hint, "Name", 0f, 1.3f);
		powerupHint.NameBackground = Text(hint, "NameBackground", 0f, 1.3f);
		powerupHint.Describtion = Text(hint, "Describtion", 0f, 0.8f);
		powerupHint.DescribtionBackground = Text(hint, "DescribtionBackground", 0f, 0.8f);
		// A 2 s one-shot clip, so it waits until played.
		Clip(hint, "HintShow", 2f, false);
		GameObject pickupEffect = Effect(prefabs, "PickupEffect");
		pickupEffect.AddComponent<DestroyTimer>().DestroyDelay = 1f;
		GameObject dust = Make("Dust", 0f, 0f, prefabs);
		AddSprite(dust, "Level/Effect");
		dust.AddComponent<Animator>();
		dust.AddComponent<DestroyTimer>().DestroyDelay = 0.5f;
		GameObject boostEffect = Effect(prefabs, "BoostEffect");
		// "All" holds 4 + 5 = 9 prefabs: the four listed, then the pickups from Register.
		Pool("All", new[] { pickupEffect, dust, boostEffect, hint }, pickups);

		GameObject projectile = Make("Projectile", 0f, 0f, prefabs);
		projectile.tag = "Trap";
		projectile.layer = TrapLayer;
		AddSprite(projectile, "Level/Projectile");
		Box(projectile, 0.3f, 0.3f, true);
		projectile.AddComponent<Projectile>().Velocity = new Vector2(1.5f, 0f);
		projectile.AddComponent<DestroyTimer>().DestroyDelay = 8f;
		// Index order matters to Prepare below: 0 Star, 1 Superman, 2 Timefreeze, 3 FreezeOverlay,
		// 4 TeleportOverlay, 5 TeleportOut, 6 TeleportIn, 7 MagnetParticles.
		GameObject[] effects = { Effect(prefabs, "StarParticles"), Effect(prefabs, "SupermanParticles"), Effect(prefabs, "TimefreezeParticles"),
			Overlay(prefabs, "FreezeOverlay"), Overlay(prefabs, "TeleportOverlay"), Effect(prefabs, "TeleportOut"), Effect(prefabs, "TeleportIn"), Effect(prefabs, "MagnetParticles") };
		GameObject pauseMenu = PauseMenuPrefab(prefabs);
		GameObject reviveMenu = ReviveMenuPrefab(prefabs);
		// "Level" holds 3 + 8 = 11 prefabs; PowerUp and ProjectileSpawn both spawn from this pool
		// by name.
		Pool("Level", new[] { pauseMenu, reviveMenu, projectile }, effects);

		Make("PowerUpSpawner", 0f, 0f).AddComponent<PowerUpSpawner>();
		Make("ProgressTracker", 0f, 0f).AddComponent<ProgressTracker>();

		GameObject ui = Make("UI", 0f, 0f);
		Button<TouchButton>(ui, "Button_Left", -2.4f, -4.5f);
		Button<TouchButton>(ui, "Button_Right", -1.2f, -4.5f);
		Button<TouchButton>(ui, "Button_Jump", 2.4f, -4.5f);
		FillBar bar = Bar(Make("PowerupBar", -2.5f, 4.4f, ui), 0.7f);
		bar.ElementOffset = 0.1f;
		Clip(bar.gameObject, "BarFull", 0.5f, false);
		IngameMenuManager ingameMenus = Make("IngameMenuManager", 0f, 0f).AddComponent<IngameMenuManager>();
		ingameMenus.PauseMenuPrefab = pauseMenu;
		ingameMenus.ReviveMenuPrefab = reviveMenu;
		ingameMenus.UI = ui;
		AchievmentPopup();

		GameObject player = Make("Player", 0f, -4f);
		player.tag = "Player";
		player.layer = PlayerLayer;
		BoxCollider2D body = player.AddComponent<BoxCollider2D>();
		body.size = new Vector2(0.6f, 1f);
		body.offset = new Vector2(0f, 0.5f);
		player.AddComponent<Rigidbody2D>().mass = 0.1f;
		CharacterController2D controller = player.AddComponent<CharacterController2D>();
		// Only objects on layer 8 count as ground, and Solid puts every wall and platform there.
		controller.GroundCollisionLayers = 1 << GroundLayer;
		controller.Speed = 1f;
		controller.JumpPower = 30f;
		controller.MaxFallSpeed = 8f;
		player.AddComponent<State>();
		player.AddComponent<AudioSource>();
		player.AddComponent<AudioSource>();
		player.AddComponent<CharacterAudio>();
		player.AddComponent<IgnoreCollision>().IgnoreLayers = new[] { "Ground", "Trap" };
		Boost boost = player.AddComponent<Boost>();
		boost.SoundEffect = Sound("SoundEffects/PowerUps/Boost");
		boost.EffectPrefab = boostEffect;
		PowerUpManager powerUpManager = player.AddComponent<PowerUpManager>();
		powerUpManager.HintPrefab = hint;
		// The bar goes into a field that may be private; the string must match the field name
		// exactly, or GetField returns null and SetValue throws.
		Set(powerUpManager, "powerupBar", bar);
		Prepare(player.AddComponent<Star>(), effects[0]).SoundEffect = Sound("SoundEffects/PowerUps/Star");
		Prepare(player.AddComponent<Superman>(), effects[1]).SoundEffect = Sound("SoundEffects/PowerUps/Superman");
		// The second effect, FreezeOverlay, becomes Timefreeze's on-screen effect, which PowerUp
		// parents to the main camera.
		Prepare(player.AddComponent<Timefreeze>(), effects[2], effects[3]).SoundEffect = Sound("SoundEffects/PowerUps/Timefreeze");
		// Prepare sets TeleportOut as the only particle effect and TeleportOverlay as the
		// on-screen one; the next line replaces the particle list with both TeleportOut and
		// TeleportIn.
		Teleport teleport = Prepare(player.AddComponent<Teleport>(), effects[5], effects[4]);
		Set(teleport, "particleEffectPrefabs", new[] { effects[5], effects[6] });
		teleport.SoundEffectStart = Sound("SoundEffects/PowerUps/Teleport_Start");
		teleport.SoundEffectEnd = Sound("SoundEffects/PowerUps/Teleport_End");
		Prepare(player.AddComponent<CoinMagnet>(), effects[7]).SoundEffect = Sound("SoundEffects/PowerUps/CoinMagnet");
		Skeleton(player);
		player.AddComponent<EquipmentManager>();
		player.AddComponent<AnimationManager>();
		Player playerScript = player.AddComponent<Player>();
		playerScript.PowerupPickupEffect = pickupEffect;
		// At y -3.5 the hit effect sits 0.5 above the player's origin at -4.
		playerScript.HitEffect = Clip(Make("HitEffect", 0f, -3.5f, player), "Hit", 0.5f, false);
		playerScript.Dust = dust.GetComponent<Animator>();

		// Ground is 6 wide, spanning x -3 to 3; each wall at ±3.25 is 0.5 wide, spanning 3.0 to
		// 3.5, so the walls meet the ground's edges.
		Solid(Make("Ground", 0f, -4.5f), "Level/Ground", 6f, 1f);
		Solid(Make("WallLeft", -3.25f, 0f), "Level/Ground", 0.5f, 10f);
		Solid(Make("WallRight", 3.25f, 0f), "Level/Ground", 0.5f, 10f);
		Solid(Make("Platform", -1.5f, -1.5f), "Level/Platform", 2f, 0.3f);
		// Kinematic, so the clip moves it rather than physics; the 4 s loop goes from y -2.5 up to
		// -0.5 and back.
		GameObject platform = Solid(Make("MovingPlatform", 1.5f, -2.5f), "Level/Platform", 1.5f, 0.3f);
		platform.tag = "MovingPlatform";
		platform.AddComponent<Rigidbody2D>().isKinematic = true;
		Clip(platform, "PlatformUpDown", 4f, true).clip.localPositions = new[] { new Vector3(1.5f, -2.5f), new Vector3(1.5f, -0.5f), new Vector3(1.5f, -2.5f) };

		GameObject trap = Make("Trap", -2.4f, -3.8f);
		trap.tag = "Trap";
		trap.layer = TrapLayer;
		AddSprite(trap, "Level/Trap");
		Box(trap, 0.5f, 0.4f, true);

		PlaceCoin(-1f, -3.6f, Coin.Types.Stone);
		PlaceCoin(-1.5f, -1f, Coin.Types.Gold);
		PlaceCoin(0f, 1f, Coin.Types.Jade);

		PlaceSpawn(1.2f, -3.6f, PowerupSpawn.SpawnTypes.Bronze);
		PlaceSpawn(-2f, -1f, PowerupSpawn.SpawnTypes.Silver);
		PlaceSpawn(0f, 2f, PowerupSpawn.SpawnTypes.Gold);

		// Projectiles from here fly right at 1.5 units per second, so crossing the 6 units between
		// the walls takes about 4 s.
		GameObject projectileSpawn = Make("ProjectileSpawn", -3f, 0.5f);
		projectileSpawn.AddComponent<ProjectileSpawn>().ProjectilePrefab = projectile;
		GameObject scaler = Make("Scaler", 0f, 3.5f);
		AddSprite(scaler, "Level/Effect");
		scaler.AddComponent<Scaler>();

		GameObject spinner = Make("Spinner", 2.4f, -3.6f);
		AddSprite(spinner, "Level/Effect");
		Box(spinner, 0.5f, 0.5f, true);
		spinner.AddComponent<Rigidbody2D>().isKinematic = true;
		Clip(spinner, "Spin", 2f, true);
		// When the spinner collides, its animation behaviour is set to Rewind.
		spinner.AddComponent<AnimationBehaviour>().OnCollision = AnimationBehaviour.CollisionBehaviours.Rewind;
	}

	/// <summary>
	/// The position is set after parenting, so x and y are world coordinates whatever the parent's
	/// scale or place, with z fixed at 0. A child also takes its parent's layer.
	/// </summary>
	private static GameObject Make(string name, float x, float y, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.position = new Vector3(x, y);
		return go;
	}

	/// <summary>
	/// Created inactive, so nothing built beneath it runs until it is spawned or instantiated.
	/// </summary>
	private static GameObject Holder(string name)
	{
		var holder = new GameObject(name);
		holder.SetActive(false);
		return holder;
	}

	/// <summary>
	/// Sets a field the engine would fill from the scene file, also a private one.
	/// </summary>
	private static void Set(object target, string field, object value)
	{
		// Protected fields declared in a base class, such as PowerUp's effect arrays, are found by
		// these flags, but private fields of a base class are not.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	private static SpriteRenderer AddSprite(GameObject go, string texture)
	{
		// An existing renderer is reused, so a second call only swaps the sprite. A null texture
		// leaves the sprite empty, to be filled at run time.
		SpriteRenderer renderer = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
		renderer.sprite = texture != null ? Resources.Load<Sprite>("Textures/" + texture) : null;
		return renderer;
	}

	private static TextMesh Text(GameObject parent, string name, float x, float y)
	{
		return Make(name, x, y, parent).AddComponent<TextMesh>();
	}

	private static AudioClip Sound(string path)
	{
		return Resources.Load<AudioClip>("Audio/" + path);
	}

	private static Animation Clip(GameObject go, string name, float length, bool loop)
	{
		Animation animation = go.AddComponent<Animation>();
		// Looping clips start on their own; one-shot clips wait until something plays them.
		animation.clip = new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
		animation.playAutomatically = loop;
		return animation;
	}

	private static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	private static GameObject Solid(GameObject go, string texture, float width, float height)
	{
		go.layer = GroundLayer;
		// The size lives in the scale, so the 1 by 1 box below grows with it; for example, the
		// ground is 6 by 1.
		go.transform.localScale = new Vector3(width, height, 1f);
		AddSprite(go, texture);
		Box(go, 1f, 1f, false);
		return go;
	}

	private static T Button<T>(GameObject parent, string name, float x, float y) where T : TouchButton
	{
		GameObject go = Make(name, x, y, parent);
		// A button has its own image where there is one, else the plain panel.
		SpriteRenderer image = AddSprite(go, "UI/Panel");
		image.sprite = Resources.Load<Sprite>("Textures/UI/" + name) ?? image.sprite;
		T button = go.AddComponent<T>();
		button.TouchArea = new Rect(0f, 0f, 1f, 1f);
		return button;
	}

	private static UIToggleButton ToggleButton(GameObject parent, float x, float y)
	{
		UIToggleButton button = Button<UIToggleButton>(parent, "Button_Buy", x, y);
		// Its own Start hides the button's, so it places its touch area every frame.
		button.Behaviour = TouchButton.Behaviours.Moveable;
		button.ActiveSprite = Resources.Load<Sprite>("Textures/UI/Toggle_On");
		button.InactiveSprite = Resources.Load<Sprite>("Textures/UI/Toggle_Off");
		// The button starts by showing its active sprite.
		button.GetComponent<SpriteRenderer>().sprite = button.ActiveSprite;
		return button;
	}

	private static FillBar Bar(GameObject go, float cellSize)
	{
		// Scaling the object sets the cell size, for example 0.7 for the in-game power-up bar.
		go.transform.localScale = new Vector3(cellSize, cellSize, 1f);
		FillBar bar = go.AddComponent<FillBar>();
		bar.textureFilled = Resources.Load<Sprite>("Textures/UI/Slot_Filled");
		bar.textureUnfilled = Resources.Load<Sprite>("Textures/UI/Slot_Empty");
		return bar;
	}

	private static GameObject Effect(GameObject holder, string name)
	{
		GameObject effect = Make(name, 0f, 0f, holder);
		effect.AddComponent<ParticleSystem>();
		return effect;
	}

	private static GameObject Overlay(GameObject holder, string name)
	{
		GameObject overlay = Make(name, 0f, 0f, holder);
		overlay.tag = "GUI";
		AddSprite(overlay, "Level/Effect");
		return overlay;
	}

	/// <summary>
	/// The pool's list is the first array followed by the second. Spawn picks the first prefab
	/// whose name matches, so names within a pool need to differ.
	/// </summary>
	private static void Pool(string name, GameObject[] prefabs, GameObject[] more)
	{
		var pool = Make("Pool_" + name, 0f, 0f).AddComponent<PathologicalGames.SpawnPool>();
		pool.poolName = name;
		pool.prefabs = new GameObject[prefabs.Length + more.Length];
		prefabs.CopyTo(pool.prefabs, 0);
		more.CopyTo(pool.prefabs, prefabs.Length);
	}

	private static GameObject MainCamera()
	{
		GameObject camera = Make("Main Camera", 0f, 0f);
		camera.tag = "MainCamera";
		// The camera is moved to z -10, in front of the sprites, which Make places at z 0.
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<UICamera>();
		return camera;
	}

	private static UIScrollContainer ScrollContainer(GameObject menu, string name, UIDragCamera dragCamera)
	{
		UIScrollContainer container = Make(name, 0f, 3f, menu).AddComponent<UIScrollContainer>();
		container.DragCamera = dragCamera;
		return container;
	}

	/// <summary>
	/// A list row prefab: a panel 5.5 wide and 1.2 high.
	/// </summary>
	private static GameObject Element<T>(GameObject holder, string name) where T : UIElement
	{
		GameObject element = Make(name, 0f, 0f, holder);
		element.AddComponent<T>();
		AddSprite(element, "UI/Panel");
		// The scale makes the panel 5.5 wide and 1.2 high; children placed later keep their world
		// positions.
		element.transform.localScale = new Vector3(5.5f, 1.2f, 1f);
		return element;
	}

	private static void Skeleton(GameObject go)
	{
		SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
		skeleton.skeletonJSON = Resources.Load<TextAsset>("Spine/Character");
		skeleton.startAnimation = "Idle";
	}

	private static T Prepare<T>(T powerUp, params GameObject[] effects) where T : PowerUp
	{
		// Power-ups start disabled because they run while enabled. effects[0] must be given and
		// becomes the particle effect; a second entry becomes the on-screen effect, and any
		// further entries are ignored.
		powerUp.enabled = false;
		Set(powerUp, "particleEffectPrefabs", new[] { effects[0] });
		Set(powerUp, "onScreenEffectPrefabs", effects.Length > 1 ? new[] { effects[1] } : new GameObject[0]);
		return powerUp;
	}

	private static void PlaceCoin(float x, float y, Coin.Types type)
	{
		// Named after the type, for example "Coin_Gold".
		GameObject coin = Make("Coin_" + type, x, y);
		coin.tag = "Coin";
		coin.layer = CollectableLayer;
		AddSprite(coin, "Level/Coin");
		Box(coin, 0.4f, 0.4f, true);
		coin.AddComponent<Coin>().Type = type;
	}

	private static void PlaceSpawn(float x, float y, PowerupSpawn.SpawnTypes type)
	{
		GameObject spawn = Make("PowerupSpawn_" + type, x, y);
		AddSprite(spawn, "Level/PowerupSpawn");
		spawn.AddComponent<PowerupSpawn>().SpawnType = type;
	}

	private static GameObject AchievmentPopup()
	{
		GameObject popup = Make("AchievmentUnlocked", 0f, 3f);
		Clip(popup, "PopupShow", 2f, false);
		AchievmentUnlocked unlocked = popup.AddComponent<AchievmentUnlocked>();
		unlocked.Name = Text(popup, "AchievmentName", 0f, 3.3f);
		unlocked.Reward = Text(popup, "AchievmentReward", 0f, 2.7f);
		unlocked.Cup = AddSprite(Make("Cup", -2f, 3f, popup), null);
		// Iterating a Transform visits only its direct children: the name, the reward and the cup.
		// They stay hidden, and the popup object itself stays active.
		foreach (Transform child in popup.transform)
		{
			child.gameObject.SetActive(false);
		}
		return popup;
	}

	private static GameObject PauseMenuPrefab(GameObject holder)
	{
		GameObject menu = Make("PauseMenu", 0f, 0f, holder);
		AddSprite(menu, "UI/Panel");
		PauseMenu pauseMenu = menu.AddComponent<PauseMenu>();
		pauseMenu.Header = AddSprite(Make("Header", 0f, 3f, menu), null);
		pauseMenu.Height = Text(menu, "Height", -0.5f, 1.5f);
		pauseMenu.HeightLabel = Text(menu, "HeightLabel", 0.5f, 1.5f);
		// The three buttons are stacked 1.2 apart at y 0, -1.2 and -2.4, in the order Resume,
		// Restart, MainMenu.
		pauseMenu.Buttons = new[] { Button<TouchButton>(menu, "Button_Resume", 0f, 0f), Button<TouchButton>(menu, "Button_Restart", 0f, -1.2f), Button<TouchButton>(menu, "Button_MainMenu", 0f, -2.4f) };
		return menu;
	}

	private static GameObject ReviveMenuPrefab(GameObject holder)
	{
		GameObject menu = Make("ReviveMenu", 0f, 0f, holder);
		AddSprite(menu, "UI/Panel");
		ReviveMenu reviveMenu = menu.AddComponent<ReviveMenu>();
		reviveMenu.Header = AddSprite(Make("Header", 0f, 3f, menu), null);
		reviveMenu.TotalCoins = Text(menu, "TotalCoins", 0f, 2f);
		reviveMenu.CostsText = Text(menu, "CostsText", 0f, 1f);
		TouchButton yes = Button<TouchButton>(menu, "Button_Yes", -1f, -1f);
		TouchButton no = Button<TouchButton>(menu, "Button_No", 1f, -1f);
		// Each label is placed at its button's position as the button's child.
		reviveMenu.YesText = Text(yes.gameObject, "YesText", -1f, -1f);
		reviveMenu.NoText = Text(no.gameObject, "NoText", 1f, -1f);
		reviveMenu.Buttons = new[] { yes, no };
		return menu;
	}
}
