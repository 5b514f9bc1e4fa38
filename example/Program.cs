// The host's part that Unity would play: blank placeholder assets and prefabs, the levels built in
// code, and a frame loop fed by typed input lines, with a status line after each.
using System;
using System.Globalization;
using UnityEngine;

// Runs first because the level builds load the "node" and "railgun" prefabs from Resources, and
// each GameObject put there leaves the scene and becomes a prefab.
Assets.Add();
// Only registers the builds in the order home, level1, level2, which are indices 0 to 2; nothing
// is built yet.
Levels.Add();
// LoadLevel only records the request, so the chosen level is built at the start of the first Frame
// call below; with no argument it is index 0, "home".
if (args.Length > 0) Application.LoadLevel(args[0]);
else Application.LoadLevel(0);

// [frames] [KeyCode names held] [mouse:dx,dy] [click:Label]
string line;
// Each input line runs a batch of frames and then prints one status line; the end of input ends
// the run.
while ((line = Console.ReadLine()) != null) {
	// A number word sets how many 0.02-second frames the line runs: "50 W" holds W for 50 frames,
	// one second of game time.
	int frames = 1;
	// Keys count as held only for their own line's frames, and Input.last is copied from held
	// after each frame, so a key named on two lines in a row gives GetKeyDown only once.
	Input.held.Clear();
	foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
		KeyCode key;
		int n;
		if (word.StartsWith("mouse:")) {
			// "mouse:3,-1.5" sets the deltas to 3 and -1.5; a word without the comma throws when
			// d[1] is read.
			string[] d = word.Substring(6).Split(',');
			Input.mouseX = float.Parse(d[0], CultureInfo.InvariantCulture);
			Input.mouseY = float.Parse(d[1], CultureInfo.InvariantCulture);
		}
		else if (word.StartsWith("click:")) GUI.click = word.Substring(6);
		else if (int.TryParse(word, out n)) frames = n;
		else if (Enum.TryParse(word, out key)) Input.held.Add(key);
		else Console.WriteLine("unknown input: " + word);
	}
	for (int i = 0; i < frames && !Application.hasQuit; i++) {
		Application.Frame(0.02f);
		// The deltas are zeroed after each frame, so they act only in the line's first frame,
		// while held keys last the whole batch.
		Input.mouseX = Input.mouseY = 0;
	}
	// After a quit only "quit" is printed and the rest of the input is left unread.
	if (Application.hasQuit) {
		Console.WriteLine("quit");
		break;
	}
	// When Main.player is set, this part becomes its position at one decimal per axis, its state's
	// name and its current weapon.
	string who = "no player";
	if (Main.player != null) {
		State state = Main.player.state;
		who = Main.player.transform.position + " " + state.getState() + " " + state.curWeapon;
	}
	// The invariant culture keeps a dot as the decimal point; the last field lists what the last
	// OnGUI pass drew, with buttons in brackets and textures by name.
	Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1} {2} fog {3:0.0000} {4}",
		Time.time, Application.loadedLevelName, who, RenderSettings.fogDensity, string.Join(" ", GUI.drawn)));
}

// Blank placeholder art and the prefabs, under the paths the scripts load.
public static class Assets {
	public static void Add() {
		foreach (string path in new[] {"Materials/skyDome", "Materials/rail/railMat", "Materials/rail/curRailMat",
				"Materials/nodeMats/nodeMat", "Materials/nodeMats/curNodeMat"}) {
			Put(path, new Material());
		}
		foreach (string face in new[] {"_FrontTex", "_BackTex", "_LeftTex", "_RightTex", "_UpTex", "_DownTex"}) {
			Put("Materials/skyTex/" + face, new Texture2D(1024, 1024, TextureFormat.ARGB32, false));
		}
		Put("HUD/crosshairs/ch_blur", new Texture2D(32, 32, TextureFormat.ARGB32, false));
		Put("HUD/crosshairs/ch_rail", new Texture2D(32, 32, TextureFormat.ARGB32, false));

		// Put is called only after the children are built, so MakeAsset takes the whole tree out
		// of the scene and none of its behaviours get Awake.
		GameObject player = Levels.Obj("player", Vector3.zero, null);
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<State>();
		player.AddComponent<HUD>();
		player.AddComponent<Player>();
		player.AddComponent<Animation>().clip = new AnimationClip();
		Transform view = Levels.Obj("playerView", new Vector3(0, 0.8f, 0), player.transform).transform;
		Levels.Obj("weaponSlot", Vector3.zero, view);
		GameObject flashLight = Levels.Obj("flashLight", Vector3.zero, view);
		flashLight.AddComponent<Light>();
		flashLight.SetActive(false);
		Put("player", player);

		GameObject rail = Levels.Box("rail", Vector3.zero, Vector3.one, true, "Railable");
		rail.AddComponent<RailTrack>();
		rail.AddComponent<MeshFilter>();
		rail.AddComponent<Renderer>();
		Put("rail", rail);

		GameObject node = Levels.Box("node", Vector3.zero, Vector3.one, true, "Railable");
		node.AddComponent<RailNode>();
		node.AddComponent<Renderer>();
		Put("node", node);

		// Put returns the prefab, so these components are added after it is already an asset and
		// are never queued for Awake.
		Put("trailsGrp", Levels.Obj("trailsGrp", Vector3.zero, null)).AddComponent<RailTrailsGroup>();
		Put("railgun", Levels.Box("railgun", Vector3.zero, 0.3f * Vector3.one, true, "Untagged")).AddComponent<RailGun>();
		Put("Audio/music", Levels.Obj("music", Vector3.zero, null)).AddComponent<AudioController>();
	}

	/// <summary>
	/// The name is the last path segment: "Materials/rail/railMat" gives "railMat", and "player",
	/// with no slash, gives index -1 + 1 = 0, so the whole string.
	/// </summary>
	static T Put<T>(string path, T asset) where T : UnityEngine.Object {
		asset.name = path.Substring(path.LastIndexOf('/') + 1);
		Resources.Add(path, asset);
		return asset;
	}
}

// The levels, in build order, as a scene would lay them out.
public static class Levels {
	public static void Add() {
		Application.AddLevel("home", Home);
		Application.AddLevel("level1", Level1);
		Application.AddLevel("level2", Level2);
	}

	public static void Home() {
		Common();
		Campaign campaign = Obj("campaign", Vector3.zero, null).AddComponent<Campaign>();
		campaign.lvls = new[] {"home", "level1", "level2"};
		campaign.homeLevel = "home";
		Obj("menu", Vector3.zero, null).AddComponent<UIHome>();
	}

	// Glide in and drop; pick up the gun; rail to the wall; fog beyond it; the finish at the far end.
	public static void Level1() {
		Common();
		Ground();
		// Node copies the "node" prefab and renames the copy, which drops the "(Clone)" that
		// Instantiate appends.
		RailNode arrive = Node("arriveNode", new Vector3(0, 8, -12));
		RailNode entry = Node("entryNode", new Vector3(0, 1.5f, 0));
		SpawnRail spawn = Obj("spawn", new Vector3(0, 1.5f, 2), null).AddComponent<SpawnRail>();
		spawn.isStartingSpawn = true;
		spawn.arriveNode = arrive;
		spawn.entryNode = entry;
		// This runs during a build, so the copy's behaviours wait for Awake until the build ends
		// and the frame wakes pending behaviours.
		UnityEngine.Object.Instantiate(Resources.Load("railgun"), new Vector3(0, 0.5f, 5), Quaternion.identity);
		Box("wall", new Vector3(0, 3, 20), new Vector3(10, 6, 1), false, "Railable");
		// This trigger, 20 wide, 1.5 high and 4 deep and centred at z 30, spans z 28 to 32 and y 0
		// to 1.5.
		Box("fogZone", new Vector3(0, 0.75f, 30), new Vector3(20, 1.5f, 4), true, "Untagged").AddComponent<TrigFog>().fogTarget = 0.05f;
		Finish(40);
	}

	public static void Level2() {
		Common();
		Ground();
		SpawnPoint spawn = Obj("spawn", new Vector3(0, 1, 0), null).AddComponent<SpawnPoint>();
		spawn.isStartingSpawn = true;
		spawn.weap = State.weapons.RAILGUN;
		spawn.spawnPos = spawn.transform.position;
		spawn.spawnRot = spawn.transform.rotation;
		Finish(20);
	}

	// The world with its floor well under the ground, and the main object.
	static void Common() {
		// floorLevel sits under world/_data at local y -30; _data is at the origin, so its world y
		// is -30 too.
		GameObject world = Obj("world", Vector3.zero, null);
		world.AddComponent<World>();
		Obj("floorLevel", new Vector3(0, -30, 0), Obj("_data", Vector3.zero, world.transform).transform);
		Obj("main", Vector3.zero, null).AddComponent<Main>();
	}

	static void Ground() {
		// The box is 20 by 1 by 80 and centred at y -0.5 and z 25, so its top is at y 0 and it
		// spans z -15 to 65.
		Box("ground", new Vector3(0, -0.5f, 25), new Vector3(20, 1, 80), false, "Untagged");
	}

	static void Finish(float z) {
		LevelFinishRail finish = Box("finishRail", new Vector3(0, 1.5f, z), new Vector3(20, 3, 2), true, "Untagged").AddComponent<LevelFinishRail>();
		// For Finish(40) the trigger is at z 40 and the end node at (0, 6, 55).
		finish.endNode = Obj("endNode", new Vector3(0, 6, z + 15), null);
	}

	public static GameObject Obj(string name, Vector3 localPosition, Transform parent) {
		GameObject go = new GameObject();
		go.name = name;
		// The parent is set before the local position, so localPosition is taken relative to that
		// parent.
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size, bool isTrigger, string tag) {
		GameObject go = Obj(name, position, null);
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return go;
	}

	public static RailNode Node(string name, Vector3 position) {
		GameObject node = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("node"), position, Quaternion.identity);
		node.name = name;
		return node.GetComponent<RailNode>();
	}
}
