// The host's part of the scene: level 0 (the house with its main menu, network manager and in-game
// menu) and the prefabs, built in code in their plainest form, as Unity would load them. Art is blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds every object of one game instance in code. Prefabs registers the network and item
/// prefabs, Level builds the house scene, and NewInstance ties the two to a fresh Game. Most
/// helpers return the object or component they made, so a caller can set a field or position on the
/// same line.
/// </summary>
public static class House
{
	/// <summary>
	/// Static and read-only, so both instances use the same points. Level copies the spawn
	/// positions into its spawn transforms, and Program uses OutletPos to aim the Baby at the
	/// outlet.
	/// </summary>
	public static readonly Vector3 DadSpawn = new Vector3(0, 1, 0), BabySpawn = new Vector3(6, 1, 0);
	public static readonly Vector3 OutletPos = new Vector3(10, 0.5f, 8);

	/// <summary>
	/// Counter behind the scene view ids. Level zeroes it first and every View call pre-increments
	/// it, so each instance numbers its scene views 1, 2, 3 in build order. Both instances run the
	/// same Level, so the same object gets the same id in each. That is how a view id sent from one
	/// instance finds its match in the other. Here the order gives NetworkManager 1, Clock 2, the
	/// vote counters 3 and 4, GameStateController 5, Radio 6, the plates 7 and 8, the smoke
	/// detector 9, the battery 10 and the outlet 11.
	/// </summary>
	static int sceneViews;

	// A game instance with its prefabs, level 0 loaded.
	public static Game NewInstance(string name)
	{
		Game g = new Game(name);
		// Prefabs must exist before the level loads, because Level looks up GameJoiner, Rematcher,
		// dadObj, babyObj, Fork and others by name.
		g.Run(() => Prefabs(g));
		// BuildLevel is set before LoadLevel, so that loading level 0 builds the house through
		// Level.
		g.BuildLevel = Level;
		g.LoadLevel(0);
		return g;
	}

	/// <summary>
	/// With worldPositionStays false the child keeps its local values, so positions later set
	/// through localPosition are relative to the parent. Without a parent the object stays at the
	/// scene root. Extra types go straight to the GameObject constructor.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// One new object carrying a single new component; the component is returned, not the object.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>
	/// Returns the same object so a call can be chained with AddComponent or a position. Passing
	/// trigger true makes the box a trigger rather than a solid collider.
	/// </summary>
	static GameObject Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return go;
	}

	// A scene view keeps the id the scene gives it.
	static PhotonView View(GameObject go, params Component[] observed)
	{
		PhotonView v = go.AddComponent<PhotonView>();
		// Pre-increment makes the first scene view of a level id 1, not 0.
		v.viewID = ++sceneViews;
		// Observed components are the ones whose OnPhotonSerializeView state the network streams
		// for this view.
		v.ObservedComponents.AddRange(observed);
		return v;
	}

	static ActionText Action(string name, Transform parent)
	{
		// The ActionText object also gets the Text and AudioSource it sits beside, and a clip
		// array with one blank entry.
		ActionText a = Add<ActionText>(name, parent);
		a.gameObject.AddComponent<Text>();
		a.gameObject.AddComponent<AudioSource>();
		a.clips = new[] { new AudioClip() };
		return a;
	}

	static MenuController Menu(string name, Transform parent, params string[] menus)
	{
		MenuController mc = Add<MenuController>(name, parent);
		// Child menus are made in argument order, so a menu's index is its place in the list. For
		// example, Menu("MainMenu", canvas, "Title", "Lobby", "Options", "Starting") makes
		// menus[1] the lobby. All start inactive.
		mc.menus = menus.Select(m => Obj(m, mc.transform)).ToArray();
		foreach (GameObject m in mc.menus) m.SetActive(false);
		return mc;
	}

	static void Level(int level)
	{
		// Restarting at 0 on every build keeps the numbering identical across instances and across
		// reloads.
		sceneViews = 0;
		Game g = Game.Current;
		Transform canvas = Obj("Canvas").transform;

		ImgFade fader = Add<ImgFade>("Fader", canvas);
		// Black with alpha 0, so the fader starts fully transparent.
		fader.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0);
		fader.fadeTime = 1;

		// The main menu: 0 title, 1 lobby, 2 options, 3 match starting.
		MenuController main = Menu("MainMenu", canvas, "Title", "Lobby", "Options", "Starting");
		main.fader = fader.gameObject;
		main.menuCam = Obj("MenuCam");
		main.menuCam.tag = "MainCamera";
		main.menuCam.AddComponent<Camera>();
		main.menuCam.AddComponent<AudioListener>();
		FX(main.menuCam);
		RandomCam rc = main.menuCam.AddComponent<RandomCam>();
		rc.posList = new[] { Obj("CamPos1").transform, Obj("CamPos2").transform };
		rc.xMax = rc.zMax = 1;
		rc.yMax = 0.5f;
		// The lobby and title pages are menus 1 and 0.
		Transform lobby = main.menus[1].transform, title = main.menus[0].transform;
		Add<CheckDisclaimer>("Disclaimer", title);
		Add<SetOptions>("Settings", title);
		// The countdown sits on a label in menu 3, the "Starting" page. It starts from 3 and takes
		// the whole main menu as its menuObj.
		Countdown countdown = Label("Countdown", main.menus[3].transform).gameObject.AddComponent<Countdown>();
		countdown.startTime = 3;
		countdown.menuObj = main.gameObject;
		Label("SearchText", main.menus[3].transform, "Starting match").gameObject.AddComponent<SearchHelper>().speed = 0.5f;

		OptionsController options = Add<OptionsController>("OptionsController", main.menus[2].transform);
		options.resText = Label("ResText", options.transform);
		options.aaText = Label("AAText", options.transform);
		LightHolder lights = Add<LightHolder>("LightHolder");
		lights.lights = new[] { Obj("CeilingLight"), Obj("LampLight") };
		lights.singleLight = Obj("SingleLight");

		// One loop builds both lobby buttons. The empty name is the public lobby and "Private" is
		// the private one; the name also picks the object name and the label.
		foreach (string name in new[] { "", "Private" })
		{
			ButtonFade b = Add<ButtonFade>(name == "" ? "PublicLobbyButton" : "PrivateLobbyButton", lobby);
			b.btn = b.gameObject.AddComponent<Image>();
			b.txt = Label("Text", b.transform, name == "" ? "Public" : "Private");
			b.lobbyName = name;
			// The chained assignments give each button opposite colour pairs: btnCol1 white and
			// btnCol2 black, txtCol1 black and txtCol2 white.
			b.btnCol1 = b.txtCol2 = Color.white;
			b.btnCol2 = b.txtCol1 = Color.black;
		}
		WaitTilConnected create = Add<WaitTilConnected>("CreateButton", lobby);
		create.img = create.gameObject.AddComponent<Image>();
		// The Create button starts with its image disabled and its text inactive. Match.InLobby
		// reads CreateButton's Image.enabled as the sign that the lobby is ready, so a true value
		// there cannot come from the build itself.
		create.img.enabled = false;
		create.txt = Label("Text", create.transform, "Create Game").gameObject;
		create.txt.SetActive(false);
		create.connectingText = Label("Connecting", lobby, "Connecting").gameObject;
		create.createBtn = true;
		create.defaultGame = Obj("GameCreator", lobby);
		create.privateGame = Obj("PrivateGameCreator", lobby);
		// The password field sits under PrivateGameCreator and hides what is typed.
		ShowHidePass hidePass = Add<ShowHidePass>("PasswordInput", create.privateGame.transform);
		hidePass.gameObject.AddComponent<InputField>().contentType = InputField.ContentType.Password;
		hidePass.txt = Label("PasswordText", hidePass.transform).gameObject;
		HideIfNonPrivate search = Add<HideIfNonPrivate>("SearchBox", lobby);
		search.gameObject.AddComponent<Mask>();
		search.txt = Label("SearchText", search.transform).gameObject;
		search.txt2 = Label("SearchPlaceholder", search.transform, "Search...").gameObject;
		Text playerCount = Label("PlayerCount", lobby);
		playerCount.gameObject.AddComponent<ShowPlayerCount>().txt = playerCount;

		PhotonNetworkManager nm = Add<PhotonNetworkManager>("NetworkManager");
		// First View of the level, so the network manager's view gets id 1. It observes nothing.
		View(nm.gameObject);
		nm.version = "1.0";
		nm.menuObj = main.gameObject;
		nm.fader = fader.gameObject;
		// Passing typeof(RectTransform) to the constructor gives the object a RectTransform
		// instead of a plain Transform, which lets this cast succeed.
		nm.scrollSize = (RectTransform)Obj("GameListScroll", lobby, typeof(RectTransform)).transform;
		// Match reads GameList: its children are the room rows, and Match.Join presses the first
		// row's JoinButton.
		nm.listObj = Obj("GameList", nm.scrollSize);
		nm.activeGamesText = Label("ActiveGames", lobby, "00000");
		// These lookups find prefabs only because NewInstance ran Prefabs before loading the
		// level.
		nm.gameJoiner = g.Prefab("GameJoiner");
		nm.rematcher = g.Prefab("Rematcher");
		nm.joinGameButton = Obj("JoinPrivateButton", lobby);
		nm.joinGameButton.SetActive(false);
		nm.joinErrorObj = Action("JoinError", lobby).gameObject;
		nm.dadObj = g.Prefab("dadObj");
		nm.babyObj = g.Prefab("babyObj");
		// The spawn points are plain objects placed at the shared static positions.
		nm.dadSpawnPos = Obj("DadSpawn").transform;
		nm.dadSpawnPos.position = DadSpawn;
		nm.babySpawnPos = Obj("BabySpawn").transform;
		nm.babySpawnPos.position = BabySpawn;

		// The in-game UI.
		Transform ui = Obj("InGameElements", canvas).transform;
		// Four ActionText slots. These names, with SightText and the chore labels, are the texts
		// Match watches by name, so renaming one drops it from the printed lines.
		foreach (string name in new[] { "ActionText", "CenterBig", "CenterSmall", "CenterSmaller" }) Action(name, ui);
		Add<Image>("Reticle", ui);
		Label("SightText", ui);
		Add<Image>("HealthObj", ui).enabled = false;
		Add<Cooldown>("Cooldown", ui).gameObject.AddComponent<Image>().enabled = false;
		Label("Fps", ui).gameObject.AddComponent<FpsDisplay>();
		DigitalClock clock = Label("Clock", canvas, "12:00").gameObject.AddComponent<DigitalClock>();
		// The clock's view observes the DigitalClock itself, so the clock's state is streamed to
		// the other instance. It gets id 2.
		View(clock.gameObject, clock);

		// Menu indexes are 0 Paused, 1 DadWins, 2 BabyWins and 3 Disconnected. Program waits for
		// curMenu 2 to see the Baby's win.
		MenuController inGame = Menu("InGameMenu", canvas, "Paused", "DadWins", "BabyWins", "Disconnected");
		inGame.waitToShow = true;
		Add<MenuOffHelper>("Resume", inGame.menus[0].transform);
		// i runs over 1 and 2 only, the two win menus. Each gets its own vote counter, view (ids 3
		// and 4) and rematch button.
		for (int i = 1; i <= 2; i++)
		{
			VoteCounter vote = Label("RematchVotes", inGame.menus[i].transform, "0").gameObject.AddComponent<VoteCounter>();
			View(vote.gameObject);
			vote.rematchBtn = Add<Button>("RematchButton", vote.transform);
			vote.rematchImg = vote.rematchBtn.gameObject.AddComponent<Image>();
		}

		GameStateController gsc = Add<GameStateController>("GameStateController");
		View(gsc.gameObject);
		gsc.inGameMenu = inGame.gameObject;
		gsc.inGameUI = ui.gameObject;
		ClockVisual wallClock = Add<ClockVisual>("WallClock");
		wallClock.sHand = Obj("SecondHand", wallClock.transform).transform;
		wallClock.mHand = Obj("MinuteHand", wallClock.transform).transform;
		wallClock.hHand = Obj("HourHand", wallClock.transform).transform;
		// The controller gets both the digital clock and the wall clock.
		gsc.clocks = new[] { clock.gameObject, wallClock.gameObject };
		// The digital clock also points back at the controller's object, so the link goes both
		// ways.
		clock.gameStateController = gsc.gameObject;
		Radio radio = Add<Radio>("Radio");
		radio.gameObject.AddComponent<AudioSource>();
		// Tagged "Turn Off" and placed on layer 8, the same layer as the smoke detector, the
		// outlet and the player roots.
		radio.tag = "Turn Off";
		radio.gameObject.layer = 8;
		Box(radio.gameObject, new Vector3(0.5f, 0.3f, 0.3f)).transform.position = new Vector3(8, 1, -8);
		View(radio.gameObject);
		// The controller gets the radio's AudioSource, not the Radio component.
		gsc.radio = radio.GetComponent<AudioSource>();
		nm.gameStateController = gsc.gameObject;
		nm.inGameMenu = inGame.gameObject;

		ItemSpawner spawner = Add<ItemSpawner>("ItemSpawner");
		// Three low-tier prefabs match the three low-tier positions built below.
		spawner.lowTierObj = new[] { g.Prefab("Fork"), g.Prefab("Pills"), g.Prefab("Cabinet Locks") };
		spawner.lowTierPos = Enumerable.Range(0, 3).Select(i => Obj("LowTierPos" + i)).ToArray();
		// x = 3 * i - 3 puts the positions at x = -3, 0 and 3, all at y 1 and z 6.
		for (int i = 0; i < 3; i++) spawner.lowTierPos[i].transform.position = new Vector3(3 * i - 3, 1, 6);
		spawner.midTierObj = new[] { g.Prefab("Knife"), g.Prefab("Power Outlet Covers") };
		spawner.midTierPos = new[] { Obj("MidTierPos0"), Obj("MidTierPos1") };
		spawner.midTierPos[0].transform.position = new Vector3(-6, 1, -6);
		spawner.midTierPos[1].transform.position = new Vector3(6, 1, -6);
		// One chance per mid-tier position, 50 each, paired by index with midTierObj and
		// midTierPos.
		spawner.chanceOfSpawnMid = new[] { 50, 50 };
		spawner.keySpawns = new[] { Obj("KeySpawn").transform };
		spawner.keySpawns[0].position = new Vector3(0, 1, -8);
		spawner.key = g.Prefab("Baby Key");
		nm.itemSpawner = spawner.gameObject;

		// A solid 40 by 40 slab at height 3.5, just above the smoke detector at height 3.
		Box(Obj("Ceiling"), new Vector3(40, 0.2f, 40)).transform.position = new Vector3(0, 3.5f, 0);

		// The chores.
		DishwareCount dishes = Add<DishwareCount>("DishHolder");
		// totalDishes is 2, to match the two plates built in the loop below.
		dishes.totalDishes = 2;
		// The shelf is a trigger box parented to DishHolder, which is also its triggerHolder.
		DishTrigger shelf = Box(Obj("DishShelf", dishes.transform), new Vector3(1, 1, 1), true).AddComponent<DishTrigger>();
		shelf.transform.position = new Vector3(-10, 1, -10);
		shelf.triggerHolder = dishes.gameObject;
		for (int i = 0; i < 2; i++)
		{
			// Each plate is a solid box with a Rigidbody on layer 18, at x -12 and -11. Each gets
			// its own scene view, ids 7 and 8.
			PickUpObject plate = Box(Obj("Plate"), new Vector3(0.3f, 0.1f, 0.3f)).AddComponent<PickUpObject>();
			plate.gameObject.layer = 18;
			plate.transform.position = new Vector3(-12 + i, 1, -12);
			plate.gameObject.AddComponent<Rigidbody>();
			View(plate.gameObject);
		}
		SmokeDectector smoke = Box(Obj("Smoke Detector"), new Vector3(0.3f, 0.1f, 0.3f)).AddComponent<SmokeDectector>();
		smoke.transform.position = new Vector3(0, 3, 0);
		smoke.tag = "Use";
		smoke.gameObject.layer = 8;
		View(smoke.gameObject);
		smoke.rend = smoke.gameObject.AddComponent<Renderer>();
		// The renderer starts with a case material and an LED-off material. lightOnMat and
		// lightOffMat are separate Material objects.
		smoke.rend.materials = new[] { new Material("Case"), new Material("LedOff") };
		smoke.lightOnMat = new Material("LedOn");
		smoke.lightOffMat = new Material("LedOff");
		smoke.beepSound = g.Prefab("Sound");
		smoke.gameStateController = gsc.gameObject;
		// The battery is built by Item, like the item prefabs, but placed in the scene. Item's
		// PhotonView gets no id, so the next scene id (10) is set by hand here, as View would do.
		GameObject battery = Item("Smoke Detector Battery");
		battery.AddComponent<SmokeDetectorBattery>();
		// Item puts a Fork component on every item, so the battery has one too; changeName is
		// turned off only here.
		battery.GetComponent<Fork>().changeName = false;
		battery.GetComponent<PhotonView>().viewID = ++sceneViews;
		battery.transform.position = new Vector3(-6, 1, -2);
		gsc.dishHolder = dishes;
		gsc.smokeDetector = smoke.gameObject;
		// possibleChores, choreTexts and lines are parallel arrays: index 0 is the dishes and
		// index 1 the smoke detector.
		gsc.possibleChores = new[] { dishes.gameObject, smoke.gameObject };
		gsc.choreTexts = new[] { "Put the dishes away", "Replace the smoke detector's battery" };
		gsc.lines = new[] { 1, 2 };
		gsc.choresToDo = 2;
		Transform notes = Obj("ChoreList", ui).transform;
		// Two text labels and two strike-through labels, one per chore. Match watches Chore1 and
		// Chore2 by name.
		gsc.textObj = new[] { Label("Chore1", notes), Label("Chore2", notes) };
		gsc.strikeThrough = new[] { Label("Strike1", notes), Label("Strike2", notes) };

		// The house's dangers.
		PowerOutlet outlet = Box(Obj("Power Outlet"), new Vector3(0.3f, 0.3f, 0.1f)).AddComponent<PowerOutlet>();
		outlet.transform.position = OutletPos;
		// Tagged "Use" on layer 8, like the smoke detector.
		outlet.tag = "Use";
		outlet.gameObject.layer = 8;
		View(outlet.gameObject);
		// All three fields take the same "Sound" prefab.
		outlet.shockSound = g.Prefab("Sound");
		outlet.explosion = g.Prefab("Sound");
		outlet.coverPrefab = g.Prefab("Sound");
	}

	static void FX(GameObject cam)
	{
		// Adds four image-effect components to the camera and hands each to SpecFXHelper. This
		// runs for the menu camera and for each player camera.
		SpecFXHelper fx = cam.AddComponent<SpecFXHelper>();
		fx.ssComp = cam.AddComponent<SunShafts>();
		fx.dofComp = cam.AddComponent<DepthOfField>();
		fx.aoComp = cam.AddComponent<ScreenSpaceAmbientObscurance>();
		fx.fxaaComp = cam.AddComponent<Antialiasing>();
	}

	// The prefabs, registered for Resources.Load outside the scene.
	static void Prefabs(Game g)
	{
		GameObject sound = Obj("Sound");
		sound.AddComponent<AudioSource>();
		// The "Sound" prefab carries an AudioSource and a DestroyTimer set to 1. The level and the
		// players reuse it for every sound and effect field.
		sound.AddComponent<DestroyTimer>().timeToDestroy = 1;
		g.AddPrefab(sound);

		GameJoiner joiner = Add<GameJoiner>("GameJoiner");
		// Each game-list row has a name label and a JoinButton tagged "JoinButton" that carries an
		// Image and a Button.
		joiner.gameName = Label("GameName", joiner.transform);
		joiner.joinBtn = Add<JoinButton>("JoinButton", joiner.transform).gameObject;
		joiner.joinBtn.tag = "JoinButton";
		joiner.joinBtn.AddComponent<Image>();
		joiner.joinBtn.AddComponent<Button>();
		g.AddPrefab(joiner.gameObject);

		g.AddPrefab(Add<RematchHelper>("Rematcher").gameObject);

		GameObject tab = Obj("TabMenu");
		Label("Controls", tab.transform, "E: use, Q: pick up, R: drop");
		g.AddPrefab(tab);

		BabyStatusText status = Add<BabyStatusText>("BabyStatus");
		status.statusTxt = Label("Status", status.transform, "Status: Perfect");
		status.healthTxt = Label("Health", status.transform);
		status.tempTxt = Label("Temperature", status.transform);
		status.oxyTxt = Label("Oxygen", status.transform);
		// One status word for each level, each in a one-entry array.
		status.perfect = new[] { "Perfect" };
		status.good = new[] { "Good" };
		status.okay = new[] { "Okay" };
		status.bad = new[] { "Bad" };
		status.horrible = new[] { "Horrible" };
		g.AddPrefab(status.gameObject);

		// Eight item prefabs, all built by Item. They share the Grab tag, layer 11, the box
		// collider and the network components.
		foreach (string item in new[] { "Fork", "Pills", "Cabinet Locks", "Knife", "Power Outlet Covers", "Baby Key", "Hammer", "Baby Food" })
			g.AddPrefab(Item(item));
		// Baby Food's tag is changed from Grab to Food after registration, through g.Prefab.
		g.Prefab("Baby Food").tag = "Food";

		// Players are built last, because Player looks up TabMenu, BabyStatus and Sound, which are
		// all registered above.
		g.AddPrefab(Player(g, true));
		g.AddPrefab(Player(g, false));
	}

	static GameObject Item(string name)
	{
		// A 0.3 box collider, which Fork takes as its mainCol, plus a PhotonView with no id set, a
		// Rigidbody, a Renderer and NetworkMovementRB.
		GameObject go = Box(Obj(name), new Vector3(0.3f, 0.3f, 0.3f));
		go.tag = "Grab";
		go.layer = 11;
		Fork fork = go.AddComponent<Fork>();
		fork.mainCol = go.GetComponent<Collider>();
		fork.seeThroughMats = new[] { new Material("SeeThrough") };
		go.AddComponent<PhotonView>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<Renderer>();
		go.AddComponent<NetworkMovementRB>();
		return go;
	}

	// "dadObj" and "babyObj": the player, its camera with the in-game menu helper, hold position, body.
	static GameObject Player(Game g, bool dad)
	{
		string who = dad ? "Dad" : "Baby";
		// The root is named "dadObj" or "babyObj", the prefab names Level gives the network
		// manager. It is a 1 by 2 by 1 trigger box.
		GameObject root = Box(Obj(who.ToLower() + "Obj"), new Vector3(1, 2, 1), true);
		root.layer = 8;
		root.tag = "Use";
		NetworkHelper nh = root.AddComponent<NetworkHelper>();
		// newObjName is "Dad" or "Baby", the names Match and Program use to find the spawned
		// players.
		nh.newObjName = who;
		nh.isDad = dad;
		nh.triggerCol = root.GetComponent<Collider>();
		CharacterController cc = root.AddComponent<CharacterController>();
		// The CharacterController and FirstPersonController start disabled in the prefab.
		// fps.isOwner is true only in the Dad's prefab.
		cc.enabled = false;
		FirstPersonController fps = root.AddComponent<FirstPersonController>();
		fps.enabled = false;
		fps.isOwner = dad;
		NetworkMovement move = root.AddComponent<NetworkMovement>();

		GameObject cam = Obj(who + "Cam", root.transform);
		// The camera sits 0.8 up for the Dad and 0.2 up for the Baby.
		cam.transform.localPosition = new Vector3(0, dad ? 0.8f : 0.2f, 0);
		nh.cam = cam.AddComponent<Camera>();
		// Camera and listener start disabled, so a spawned copy adds no active camera or listener
		// on its own.
		nh.cam.enabled = false;
		nh.aud = cam.AddComponent<AudioListener>();
		nh.aud.enabled = false;
		FX(cam);
		Bloom bloom = cam.AddComponent<Bloom>();
		// The menu helper is stored on NetworkHelper and kept in igmh for the lines below.
		InGameMenuHelper igmh = nh.igmh = cam.AddComponent<InGameMenuHelper>();
		igmh.tabMenuPrefab = g.Prefab("TabMenu");
		igmh.deathCam = Obj(who + "WinCam", root.transform);
		// The win camera sits 3 up and 3 behind the root, targets the root and starts inactive.
		igmh.deathCam.transform.localPosition = new Vector3(0, 3, -3);
		igmh.deathCam.AddComponent<Camera>();
		DeathCam deathCam = igmh.deathCam.AddComponent<DeathCam>();
		deathCam.target = root.transform;
		igmh.deathCam.SetActive(false);
		NetworkMovement camMove = cam.AddComponent<NetworkMovement>();
		// View bumps sceneViews, but the id is then reset to 0. Prefab views carry no scene id;
		// PhotonClient.Make gives each spawned copy owner * 1000 + n. The bumps are harmless
		// because Level zeroes the counter.
		View(cam, camMove).viewID = 0;
		Obj(who + "HoldPos", cam.transform).transform.localPosition = new Vector3(0.3f, -0.2f, 0.5f);

		GameObject model = Obj(who + "Model", root.transform);
		model.AddComponent<Animator>();
		nh.animObj = model;
		SkinnedMeshRenderer body = Obj(who + "BodyMesh", model.transform).AddComponent<SkinnedMeshRenderer>();
		GameObject head = Obj(who + "Head", model.transform);
		ParRotation headRot = head.AddComponent<ParRotation>();
		headRot.target = cam.transform;
		headRot.Dad = dad;

		Crouch crouch = nh.croucher = root.AddComponent<Crouch>();
		// Crouch gets the camera, the head as crouchBone and a crouch height of -0.5.
		crouch.cam = cam.transform;
		crouch.crouchBone = head.transform;
		crouch.crouchHeight = -0.5f;
		// anim holds whichever animator the branch adds, so the root view can observe it below.
		MonoBehaviour anim;
		if (dad)
		{
			anim = model.AddComponent<DadAnimator>();
			// Only the Dad gets DadItemTargeting, stored as targetor2; the Baby's ItemTargeting
			// goes to targetor. Both start disabled with a ray distance of 2.
			DadItemTargeting t = nh.targetor2 = root.AddComponent<DadItemTargeting>();
			t.cam = cam.transform;
			t.camComp = nh.cam;
			t.isDad = true;
			t.rayDis = 2;
			t.babyStatObjPrefab = g.Prefab("BabyStatus");
			t.enabled = false;
			DadPowerUps powers = root.AddComponent<DadPowerUps>();
			powers.model = body;
			powers.seeThroughBabyMat = new Material("SeeThroughBaby");
			// The three power-up arrays are parallel by index: "PeekABoo" pairs with "Peek-a-boo"
			// and with "The baby can't see you".
			powers.powerUpRewards = new[] { "PeekABoo", "BatDad", "SayMomma" };
			powers.powerUpNames = new[] { "Peek-a-boo", "Bat Dad", "Say Momma" };
			powers.powerUpDescriptions = new[] { "The baby can't see you", "See the baby through walls", "See your items through walls" };
			root.AddComponent<DadInteract>().aud = root.AddComponent<AudioSource>();
		}
		else
		{
			anim = model.AddComponent<BabyAnimator>();
			// The colour range runs from green to pure red.
			body.gameObject.AddComponent<BabySeeThrough>().colorRange = new[] { Color.green, new Color(1, 0, 0) };
			ItemTargeting t = nh.targetor = root.AddComponent<ItemTargeting>();
			t.cam = cam.transform;
			t.camComp = nh.cam;
			t.rayDis = 2;
			t.enabled = false;
			root.AddComponent<GivePills>();
			BabyStats stats = root.AddComponent<BabyStats>();
			stats.babyRend = body;
			// The Baby's stats get the camera's Bloom component.
			stats.bloomEffect = bloom;
			stats.sizzleSound = stats.smokeEffect = g.Prefab("Sound");
			stats.deathCam = igmh.deathCam;
			stats.mainCam = cam;
			stats.controlScript = fps;
			stats.babyModel = model;
			stats.headBone = head;
			// healthyColor and healthyCol are both white.
			stats.healthyColor = stats.healthyCol = Color.white;
			stats.sickColor = Color.green;
			stats.burntColor = new Color(1, 0, 0);
			stats.drownColor = new Color(0, 0, 1);
			stats.dyingCol = Color.black;
			stats.sicknessFactor = 1;
		}
		// The root view observes movement, crouch and the animator, in that order. Its id is
		// zeroed for the same reason as the camera view's.
		View(root, move, crouch, anim).viewID = 0;
		return root;
	}
}
