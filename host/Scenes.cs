// The game's three scenes, built in code the way the scene files would hold them (scene files are
// not written): 0 "Intro", 1 "SceneX", 2 "Game". Art and sounds are blank placeholders named after
// the field that holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

internal static class Scenes
{
	/// <summary>
	/// The position of each name in this array is the scene's number: 0 is "Intro", 1 is "SceneX"
	/// and 2 is "Game". GameHost.Start hands this array to Engine.sceneNames.
	/// </summary>
	internal static readonly string[] Names = { "Intro", "SceneX", "Game" };

	/// <summary>
	/// GameHost.Start installs this method as Engine.sceneBuilder. It chooses the builder by an
	/// exact, case-sensitive name, so "game" is not "Game". Any name it does not know throws
	/// ArgumentException instead of giving an empty scene.
	/// </summary>
	internal static void Build(string name)
	{
		if (name == "Intro") BuildIntro();
		else if (name == "SceneX") BuildSceneX();
		else if (name == "Game") BuildGame();
		else throw new ArgumentException("no scene " + name);
	}

	static GameObject Make(string name, Vector3 position, Vector3 scale, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition and localScale, so both are relative to the
		// parent. This is how the Beer and Cup children sit at offsets from their cup.
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>
	/// Gives an object at its parent's origin, at unit scale, with no tag.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null) { return Make(name, Vector3.zero, new Vector3(1, 1, 1), parent); }

	/// <summary>Adds a component and gives its empty Texture, AudioSource, skin and font fields placeholders.</summary>
	static T Add<T>(GameObject go) where T : Component
	{
		T c = (T)go.AddComponent(typeof(T));
		// Only public instance fields are looked at. Properties and private fields keep whatever
		// the component itself gave them.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// A field that already holds a value is kept, unless that value is an empty array. A
			// component's own non-empty defaults survive, and only unset fields or empty arrays
			// are filled.
			if (f.GetValue(c) != null && !(f.GetValue(c) is Array a && a.Length == 0)) continue;
			Type t = f.FieldType;
			// Fields of any type not named in this chain are left as they are. Every texture gets
			// a 64 by 64 placeholder carrying the field's name. An AudioSource array gets three
			// sounds with suffixes 1 to 3, a Font array gets eight fonts with suffixes 0 to 7, and
			// a GUISkin gets three empty custom styles.
			if (t == typeof(Texture) || t == typeof(Texture2D)) f.SetValue(c, Texture(f.Name, 64, 64));
			else if (t == typeof(AudioSource)) f.SetValue(c, Sound(go, f.Name));
			else if (t == typeof(AudioSource[])) f.SetValue(c, Enumerable.Range(1, 3).Select(i => Sound(go, f.Name + i)).ToArray());
			else if (t == typeof(Font[])) f.SetValue(c, Enumerable.Range(0, 8).Select(i => new Font { name = f.Name + i }).ToArray());
			else if (t == typeof(GUISkin)) f.SetValue(c, new GUISkin { name = f.Name, customStyles = new[] { new GUIStyle(), new GUIStyle(), new GUIStyle() } });
		}
		return c;
	}

	static Texture2D Texture(string name, int width, int height) { return new Texture2D(width, height) { name = name }; }

	static AudioSource Sound(GameObject owner, string name)
	{
		// Each sound sits on its own child object named after the field. Its AudioSource is added
		// directly, not through Add, so its own fields are not filled.
		return (AudioSource)Make(name, owner).AddComponent(typeof(AudioSource));
	}

	static GUIText IntelObject()
	{
		// LicenceCheck writes its answer through GetComponent<GUIText>, so the GUIText has to be
		// on this same object. The text is returned so that a caller can hand it to the script
		// that reads it.
		GameObject intel = Make("IntelObject");
		GUIText text = Add<GUIText>(intel);
		Add<LicenceCheck>(intel);
		return text;
	}

	static void BuildIntro()
	{
		GUIText text = IntelObject();
		// Intro is given the same GUIText that the licence check writes into.
		Add<Intro>(Make("Intro")).IntelObject = text;
	}

	static void BuildSceneX()
	{
		LoadLevelWithScreen loader = Add<LoadLevelWithScreen>(Make("LoadingScreen"));
		loader.levelToLoad = "Game";
		loader.waitTime = 5;
		// One entry for each resolution index the screen can pick (0 to 4).
		loader.loadingScreen = Enumerable.Range(0, 5).Select(i => Texture("loadingScreen" + i, 64, 64)).ToArray();
		loader.loadingEmpty = Enumerable.Range(0, 5).Select(i => Texture("loadingEmpty" + i, 64, 64)).ToArray();
		loader.loadingFull = Enumerable.Range(0, 5).Select(i => Texture("loadingFull" + i, 64, 64)).ToArray();
		AddAppstore();
	}

	static void AddAppstore()
	{
		// Each call makes a new IntelObject. SceneX and Game therefore each get their own, linked
		// to that scene's Appstore.
		Add<Appstore>(Make("Appstore")).IntelObject = IntelObject();
	}

	static MeshRenderer Renderer(GameObject go, Texture2D texture = null)
	{
		MeshRenderer r = Add<MeshRenderer>(go);
		// Every renderer has its own Material. With no texture given, mainTexture stays null.
		r.material.mainTexture = texture;
		return r;
	}

	static void BuildGame()
	{
		GameObject gameControl = Make("GameControl");
		GameController gameController = Add<GameController>(gameControl);
		// GameController and DataController share one object.
		Add<DataController>(gameControl);

		GameObject menuControl = Make("MenuControl");
		MenuController menuController = Add<MenuController>(menuControl);
		Add<MenuData>(Make("MenuData"));
		Add<SettingsController>(Make("Settings"));
		GameObject qualityControl = Make("QualityControl");
		GameQualityController quality = Add<GameQualityController>(qualityControl);
		GameObject speedControl = Make("GameSpeedControl");
		Add<GameSpeedController>(speedControl);
		GameObject music = Make("MusicManager");
		Add<MusicManager>(music);
		Add<WebController>(Make("WebControl"));
		Add<DownloadPurchaser>(Make("DownloadPurchaser"));
		Add<StoreController>(Make("Store"));
		Add<IAPManager>(Make("IAPManager"));
		Add<SkillzBridge>(Make("SkillzObject"));
		Add<ProfileManager>(Make("ProfileManager"));

		// The rules, their protocol and the two player prefabs (not in the scene).
		GameObject rulesObject = Make("GameRules");
		GameRules rules = Add<GameRules>(rulesObject);
		GameObject singleDevice = Make("SingleDevice");
		Add<SingleDevice>(singleDevice);
		// SingleDevice is the only protocol.
		rules.protocols = new[] { singleDevice };
		// Both prefabs are made through Prefab, so neither is among the scene's objects.
		rules.humanPrefab = Prefab<HumanPlayer>("HumanPlayer");
		rules.aiPrefab = Prefab<AIPlayer>("AIPlayer");

		// This is the only object tagged "MainCamera". It sits 22 units behind the table's centre,
		// and Euler(15, 0, 0) tilts it down toward the table.
		GameObject camera = Make("Main Camera", new Vector3(0, 8.5f, -22), new Vector3(1, 1, 1), null, "MainCamera");
		camera.transform.rotation = Quaternion.Euler(15, 0, 0);
		Add<Camera>(camera);
		Add<Animation>(camera);
		rules.gameCamera = Add<CameraController>(camera);

		GameObject ball = Make("Ball", new Vector3(0, 5, -15), new Vector3(0.4f, 0.4f, 0.4f));
		Add<Rigidbody>(ball);
		Add<SphereCollider>(ball);
		Renderer(ball);
		Add<BallController>(ball);
		Add<ResetForCamera>(ball);
		// DontGoThroughThings casts back along each physics step. A throw fast enough to skip past
		// a cup's solid collider between two steps still stops at its surface.
		Add<DontGoThroughThings>(ball);
		Add<LineRenderer>(Make("BallTracer-UpArc"));
		Add<LineRenderer>(Make("BallTracer-DownArc"));

		// The table's top is at the cups' feet (y 1); the floor is where tossed cups land.
		GameObject table = Make("Table", new Vector3(0, -4, 0), new Vector3(7, 10, 34));
		// Table centre y is -4 and its height is 10, so it spans -9 to 1. Length 34 spans z -17 to
		// 17, where the two racks stand. The floor's centre is at -9.5 with height 1, so its top
		// is at -9, the table's underside.
		Add<BoxCollider>(table);
		Add<TableAnimator>(table);
		Add<BoxCollider>(Make("Floor", new Vector3(0, -9.5f, 0), new Vector3(200, 1, 200)));

		List<GameObject> qualityThings = new List<GameObject>();
		List<Vector3> layout = new Player().GetPositionArray(10);
		foreach (string side in new[] { "Left", "Right" })
			for (int i = 0; i < 10; i++)
			{
				Vector3 p = layout[i];
				// The right rack mirrors the left across z = 0. Cup i on each side is tagged
				// "LeftSideCup" or "RightSideCup" and named "LeftCup0" to "RightCup9".
				if (side == "Right") p.z = -p.z;
				GameObject cup = Make(side + "Cup" + i, p, new Vector3(1, 1, 1), null, side + "SideCup");
				CupMeshQualityController mesh = Add<CupMeshQualityController>(cup);
				// There are four mesh names per state, from "Cups/filled0" to "Cups/filled3" and
				// from "Cups/empty0" to "Cups/empty3".
				mesh.meshesFilled = Enumerable.Range(0, 4).Select(q => "Cups/filled" + q).ToArray();
				mesh.meshesEmpty = Enumerable.Range(0, 4).Select(q => "Cups/empty" + q).ToArray();
				mesh.disableEmptyCupAt = 1;
				// The beer: a trigger over the cup's mouth (rim at y 2.4, trigger 2.4 to 2.55), narrower
				// than the cup, so a ball coming down into the mouth meets it before the rim, one landing
				// on the rim or hitting the side bounces off the solid "Cup".
				GameObject beer = Make("Beer", new Vector3(0, 0.775f, 0), new Vector3(0.7f, 0.15f, 0.7f), cup);
				Add<BoxCollider>(beer).isTrigger = true;
				// The quality controller on the cup's root is linked to the CupController on its
				// Beer child.
				mesh.cup = Add<CupController>(beer);
				Renderer(beer);
				Add<MeshFilter>(beer);
				Add<BoxCollider>(Make("Cup", new Vector3(0, 0, 0), new Vector3(1, 1.4f, 1), cup));
				// Only the cup roots go into the quality list, not their Beer or Cup children.
				qualityThings.Add(cup);
			}

		GameObject basement = Make("BasementMeshController");
		Renderer(basement, Texture("basementTable", 1024, 1024));
		Add<MeshFilter>(basement);
		Add<BasementMeshController>(basement);
		Renderer(Make("aiPlayerImage"), Texture("aiPlayerImage", 512, 1024));
		Renderer(Make("skillzPlayerImage"), Texture("skillzPlayerImage", 512, 1024));
		// Two fireworks, at x -4 and x 4, both tagged "Firework".
		for (int i = 0; i < 2; i++) Add<ParticleEmitter>(Make("Firework" + i, new Vector3(i * 8 - 4, 6, 0), new Vector3(1, 1, 1), null, "Firework"));
		GameObject light = Make("Light", new Vector3(0, 20, 0), new Vector3(1, 1, 1));
		Add<Light>(light);
		Add<LightQualityController>(light).disableAt = 0;

		// Decor.
		Add<BlobShadowController>(Make("BallShadow")).position = new Vector3(0, -0.2f, 0);
		Add<Rotator>(Make("CeilingFan", new Vector3(0, 15, 0), new Vector3(1, 1, 1)));
		GameObject sign = Make("NeonSign", new Vector3(0, 10, 30), new Vector3(1, 1, 1));
		Renderer(sign);
		Add<uv>(sign);
		GameObject scoreboard = Make("Scoreboard", new Vector3(0, 12, 25), new Vector3(1, 1, 1));
		Renderer(scoreboard);
		Add<RenderWhilePlaying>(scoreboard).statesToRender = new[] { "Playing", "Paused", "GameOver" };
		PathNodeController[] nodes = new PathNodeController[3];
		for (int i = 0; i < 3; i++)
		{
			// The three nodes stand at x 40, 0 and -40, at y -9 on the floor and z 60.
			GameObject node = Make("CarNode" + i, new Vector3(40 - 40 * i, -9, 60), new Vector3(1, 1, 1));
			Renderer(node);
			nodes[i] = Add<PathNodeController>(node);
		}
		// The nodes form a ring, 0 to 1 to 2 and back to 0.
		for (int i = 0; i < 3; i++) nodes[i].nextNode = nodes[(i + 1) % 3];
		nodes[0].shouldTeleportToMe = true;
		GameObject car = Make("Car");
		Renderer(Make("CarBody", car));
		PathFollower follower = Add<PathFollower>(car);
		// The car starts at node 0, the node flagged for teleporting. CullingScript names nodes 0
		// and 1 by the object names given above.
		follower.node = nodes[0];
		follower.speed = 10;
		CullingScript culling = Add<CullingScript>(car);
		culling.pathFollower = follower;
		culling.turnOnAt = "CarNode1";
		culling.turnOffAt = "CarNode0";

		// The menus: each object's name is the game state it draws on.
		List<MyMenu> menus = new List<MyMenu>
		{
			Add<MenuStartup>(Make("Startup")), Add<MenuSplash>(Make("Splash")), Add<Menu1Player>(Make("1Player")),
			Add<MenuPreSelectTable>(Make("PreSelectTable")), Add<MenuOptions>(Make("Options")), Add<MenuPaused>(Make("Paused")),
			Add<MenuPlaying>(Make("Playing")), Add<MenuGameOver>(Make("GameOver")), Add<MenuSkillzWaiting>(Make("SkillzWaiting")),
			Add<MenuGameStyle>(Make("GameStyle")), Add<MenuMyStats>(Make("MyStats")),
			Add<MenuGameInfo>(Make("GameInfo")), Add<MenuEldeMexButton>(Make("EldeMexButton")),
		};
		((MenuGameStyle)menus[9]).gameRules = rules;
		// The cast of menus[9] above relies on this list's order, in which MenuGameStyle is tenth.
		menuController.menus = menus.ToArray();

		// Both lookups go by object name, so they have to follow the menus' creation. The two
		// inserts at index 0 put "Playing" first and "GameInfo" second. The list then holds those
		// two, twenty cups and the light, 23 in all.
		qualityThings.Insert(0, GameObject.Find("GameInfo"));
		qualityThings.Insert(0, GameObject.Find("Playing"));
		qualityThings.Add(light);
		quality.thingsThatChangeQuality = qualityThings.ToArray();

		gameController.objectsThatUseInput = new[] { rulesObject };
		// The "Options" menu is found by name. It is the only menu that gets game states directly
		// instead of through MenuControl.
		gameController.objectsReceiveGameStates = new[] { menuControl, camera, rulesObject, music, speedControl, GameObject.Find("Options"), scoreboard };
		// Only the camera and the rules are reset. The ball, the cups and the menus are not in
		// this list.
		gameController.objectsThatReset = new[] { camera, rulesObject };

		// The Appstore and its IntelObject are built last, after every Find above.
		AddAppstore();
	}

	/// <summary>A prefab: an object outside the scene that Instantiate copies.</summary>
	static GameObject Prefab<T>(string name) where T : Component
	{
		GameObject go = Make(name);
		// The object is taken out of Engine.objects before the component is added. Make adds it
		// there like any other object.
		Engine.objects.Remove(go);
		Add<T>(go);
		return go;
	}
}
