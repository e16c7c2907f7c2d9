// Builds each scene that the scripts expect: the objects, names, tags, children and inspector
// values that they look up, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Read while building: tablet picks the tablet-only objects and scripts, and login reaches
	/// LoginInfo and decides whether NeverComeBack is added.
	/// </summary>
	public static bool tablet, login;
	/// <summary>
	/// Maps a level scene's name to its tier order and its level order; Names fills it from the
	/// sequence files.
	/// </summary>
	static readonly Dictionary<string, int[]> levels = new Dictionary<string, int[]>();

	/// <summary>
	/// Build indices start with these, so Start is scene 0, the scene Player loads first.
	/// </summary>
	static readonly string[] menus = { "Start", "Menu_Main", "Menu_tiers", "Intro_PC", "Intro_Tablet", "Ending_PC", "Ending_Tablet", "Tier_1", "Tier_2", "Tier_3", "Tier_4" };

	static string[] sceneNames;

	/// <summary>The scenes in build order: the menus, then every level that a sequence names; read once.</summary>
	public static string[] Names()
	{
		if (sceneNames != null) return sceneNames;
		List<string> names = new List<string>(menus);
		// Both sequences are read whatever the tablet flag is, so scene indices are the same in
		// both modes.
		foreach (string file in new[] { "levelSequence.xml", "levelSequence_tablet.xml" })
		{
			XmlDocument xml = new XmlDocument();
			xml.Load(Path.Combine(Runtime.ResourcesPath, file));
			foreach (XmlNode level in xml.GetElementsByTagName("Level"))
			{
				// A level named in both files appears once, at its first place; its orders are
				// overwritten, so the tablet file's numbers win.
				if (!names.Contains(level.InnerText)) names.Add(level.InnerText);
				// The tier order comes from the Level element's parent; a missing order attribute
				// throws.
				levels[level.InnerText] = new[] { int.Parse(level.ParentNode.Attributes["order"].Value), int.Parse(level.Attributes["order"].Value) };
			}
		}
		// ClickVanish comes last, after every level.
		names.Add("ClickVanish");
		return sceneNames = names.ToArray();
	}

	/// <summary>
	/// The position is set after parenting, so x and y are world coordinates.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// set fills in the component's inspector values right after AddComponent.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	static GameObject Kept(string name)
	{
		GameObject go = Make(name);
		Add<DontDestroy>(go);
		return go;
	}

	/// <summary>
	/// Player gives this to Runtime together with Names' list; a Tier_ name builds that tier's
	/// level menu, and any other name not matched here goes to Level.
	/// </summary>
	public static void Build(string scene)
	{
		switch (scene)
		{
			case "Start":
				Add<LoginInfo>(Kept("LoginInfo"), l => l.useLogin = login);
				Add<SequenceLoader>(Kept("SequenceLoader"), s => s.tabletVersion = tablet);
				GameObject music = Kept("MusicManager");
				Add<AudioSource>(music, a => { a.clip = new AudioClip { name = "menu music" }; a.loop = true; });
				Add<MusicBehaviour>(music);
				Add<MusicManager>(music);
				GameObject background = Kept("BackgroundMusic");
				Add<AudioSource>(background);
				Add<MusicSingleton>(background);
				Add<Options>(Kept("Options"));
				if (!login) Add<NeverComeBack>(Make("NeverComeBack"));
				if (tablet) Add<AndroidRawInput>(Make("AndroidRawInput"));
				break;
			case "Menu_Main": Add<MenuMain>(Make("MenuMain")); break;
			case "Menu_tiers": Add<MenuTiers>(Make("MenuTiers")); break;
			case "Intro_PC": Camera(); Add<Intro_PC>(Make("Intro")); break;
			case "Intro_Tablet": Camera(); Add<Intro_Tablet>(Make("Intro")); break;
			case "Ending_PC": Camera(); Add<Ending_PC>(Make("Ending")); break;
			case "Ending_Tablet": Camera(); Add<Ending_Tablet>(Make("Ending")); break;
			case "ClickVanish": ClickVanishScene(); break;
			default:
				if (scene.StartsWith("Tier_")) Add<MenuLevels>(Make("MenuLevels"), m => m.tierScene = scene);
				else Level(scene);
				break;
		}
	}

	/// <summary>
	/// Tagged MainCamera, the tag by which Unity's Camera.main finds it, and placed at z -20, in
	/// front of the play plane at z 0.
	/// </summary>
	static GameObject Camera()
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -20);
		Add<Camera>(camera);
		return camera;
	}

	/// <summary>
	/// Width and height become the scale, so the collider spans w by h: Ground, 14 by 1 at y -4.5,
	/// has its top at y -4.
	/// </summary>
	public static GameObject Box(string name, float x, float y, float w, float h, Transform parent = null, bool trigger = false)
	{
		GameObject go = Make(name, x, y, parent);
		go.transform.localScale = new Vector3(w, h, 1);
		Add<BoxCollider>(go, c => c.isTrigger = trigger);
		return go;
	}

	/// <summary>
	/// Freezing z position and x and y rotation keeps the body moving and turning in the screen's
	/// plane only.
	/// </summary>
	static Rigidbody Body(GameObject go, bool kinematic = false)
	{
		return Add<Rigidbody>(go, r => { r.isKinematic = kinematic; r.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY; });
	}

	static GameObject Part(string name, Transform parent, float x = 0, float y = 0, bool visible = true)
	{
		// x and y are offsets from the parent's position.
		GameObject go = Make(name, parent.position.x + x, parent.position.y + y, parent);
		Add<MeshRenderer>(go, r => r.enabled = visible);
		return go;
	}

	// A block prefab for the shelf: tagged Blocks, child 0 its light point.
	static GameObject Block(string name, float w, float h)
	{
		return Runtime.Prefab(name, go =>
		{
			go.tag = "Blocks";
			go.transform.localScale = new Vector3(w, h, 1);
			Body(go, true);
			Add<BoxCollider>(go);
			Add<BlockCollision>(go);
			Add<AudioSource>(go);
			// The light sits 0.2 below the block's top edge, and its scale divides out the
			// block's: a plank 2 by 0.5 gets a local scale of 0.1 by 0.4, a 0.2 square in the
			// world, placed 0.05 above the plank's centre.
			GameObject light = Part("LightPoint", go.transform, 0, h / 2 - 0.2f, false);
			light.tag = "Light";
			light.transform.localScale = new Vector3(0.2f / w, 0.2f / h, 1);
			Add<BoxCollider>(light, c => c.isTrigger = true);
		});
	}

	static GUISkin Skin() { return new GUISkin { name = "skin", customStyles = new[] { new GUIStyle(), new GUIStyle(), new GUIStyle() } }; }

	static GameObject MainCamera()
	{
		GameObject camera = Camera();
		// The cursor script is left out on tablets.
		if (!tablet) Add<CursorChange>(camera, c => c.cursorImage = new Texture2D(64, 64) { name = "cursor" });
		return camera;
	}

	// A level in which blocks are built into a tower: a build level, an earthquake level or a tutorial.
	static void BuildLevel(string scene)
	{
		GameObject camera = MainCamera();
		if (tablet)
		{
			GameObject touch = Make("TouchEffect");
			Add<ParticleEmitter>(touch);
			Add<TouchEffect>(touch);
		}
		EventCapture();
		GameObject world = Make("World");
		Add<Drag>(world);
		Add<MyAnimationMrg>(world, m => { m.switchMaterial = new Material { name = "AlienFade" }; m.UFOBeamMaterial = new Material { name = "UFOBeam" }; });
		Add<CenterOfMassInGame>(world);
		// Tier and level numbers come from the sequence files; Level only reaches this method for
		// names that are in levels.
		Add<LevelInfo>(world, l => { l.Tier = levels[scene][0]; l.Level = levels[scene][1]; });
		Add<ScreenScroll>(world, s => { s.LimitButtom = Make("LimitBottom", 0, -6); s.LimitTop = Make("LimitTop", 0, 8); });

		GameObject ground = Box("Ground", 0, -4.5f, 14, 1);
		Add<ShakeTheGround>(ground);
		Make("shelf", -3.75f, 4);
		GameObject inventory = Make("NewInventory");
		// The three arrays pair by index: four blocks spawn at (-5, 4) and two planks at (-2.5,
		// 4).
		Add<NewInventory>(inventory, n =>
		{
			n.typeOfItems = new[] { Block("Block", 1, 1), Block("Plank", 2, 0.5f) };
			n.numberOfItems = new[] { 4, 2 };
			n.spawnPositions = new[] { new Vector3(-5, 4, 0), new Vector3(-2.5f, 4, 0) };
		});

		GameObject goal = Make("Goal", 4.5f, -3.5f);
		Add<Goal>(goal);
		GameObject alien = Box("Alien", 4.5f, -3.5f, 1, 1, goal.transform);
		Add<Animation>(alien);
		Add<AlienCollision>(alien);
		Part("Alien", alien.transform);
		Part("ForceField", alien.transform);
		// shakeMode is on only for scenes whose names start with quake.
		Add<GoalTrigger>(Box("GoalTrigger", 2, 0.5f, 2, 7.2f, null, true), g => g.shakeMode = scene.StartsWith("quake"));

		GameObject ufo = Box("UFO", -5.5f, -3.7f, 1, 0.6f);
		ufo.tag = "UFO";
		Body(ufo);
		Add<AudioSource>(ufo);
		Add<UFOCollision>(ufo);
		Add<CollisionSound>(ufo);
		Add<Animation>(ufo);
		GameObject core = Make("bUFOcore", -5.5f, -3.7f, ufo.transform);
		Add<AnimatedTextureUV>(Part("UFO_lights", Part("bUFObody", core.transform).transform));

		GameObject tutorial = null;
		if (scene.StartsWith("s_tutorial"))
		{
			tutorial = Make("Tutorial");
			if (tablet) Add<Tutorial_Tablet>(tutorial); else Add<Tutorial_PC>(tutorial);
		}
		// In tutorials the checkpoints hang under the Tutorial object; elsewhere they sit at the
		// root.
		GameObject list = Make("CheckPointList", 0, 0, tutorial == null ? null : tutorial.transform);
		Add<CheckPointList>(list);
		// One bolt prefab is shared by both checkpoints.
		GameObject bolt = Runtime.Prefab("LightningBolt", go => Add<LightningBolt>(go));
		foreach (float x in new[] { -2f, 2f })
		{
			// CheckPoint1 sits at x -2 and CheckPoint2 at x 2; both are triggers resting on the
			// ground.
			GameObject point = Box("CheckPoint" + (x < 0 ? 1 : 2), x, -3.5f, 1, 1, list.transform, true);
			Add<CheckPointTrigger>(point, c => c.lighntingBolt = bolt);
			Add<ParticleEmitter>(point);
			Add<ParticleAnimator>(point);
		}
		InGame();
	}

	static void InGame()
	{
		GameObject gui = Make("GUIInGame");
		Add<GUIInGame>(gui, g => { g.customSkin = Skin(); g.counterStyle = new GUIStyle(); g.pauseStyle = new GUIStyle(); });
		Add<AudioSource>(gui);
	}

	static void EventCapture() { Add<ScreenCapture>(Make("EventCapture"), c => c.screenshotEnable = true); }

	// The mini games' UFO, hovering until it is put down, with its sparks off.
	static void MiniGameUfo()
	{
		GameObject ufo = Box("UFO_active", 0, 3, 1, 0.6f);
		Body(ufo);
		Add<UFOCollision>(ufo);
		Add<Animation>(ufo);
		GameObject sparks = Make("Sparks", 0, 3, ufo.transform);
		Add<ParticleEmitter>(sparks, p => p.enabled = false);
		Add<ParticleEmitter>(Make("SparkSecondary", 0, 3, sparks.transform), p => p.enabled = false);
		InGame();
		Camera();
	}

	/// <summary>
	/// Blocks are named by their tag, so blocks with the same tag share a name; a top block also
	/// gets a mesh with unit bounds.
	/// </summary>
	static GameObject TowerBlock(string tag, float x, float y, Transform parent, bool top = false)
	{
		GameObject block = Box(tag + "Block", x, y, 1, 1, parent);
		block.tag = tag;
		Body(block);
		if (top) Add<MeshFilter>(block, m => m.mesh = new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) });
		return block;
	}

	// A tower-select comparison: a stable wide tower and an unstable tall one.
	static void SelectLevel(string scene)
	{
		GameObject world = Make("World");
		Add<TowerSelect>(world);
		GameObject ground = Box("Ground", 0, -4.5f, 14, 1);
		Add<ShakeTheGround>(ground);
		Add<TheMath>(ground, m => { m.TowerTag1 = "Stable"; m.TowerTag2 = "Unstable"; });
		GameObject stable = Make("Tower01", -3, -3);
		stable.tag = "Stable";
		GameObject unstable = Make("Tower02", 3, -2.5f);
		unstable.tag = "Unstable";
		// The stable tower is two blocks side by side under a third; the unstable one is three
		// blocks stacked.
		foreach (GameObject block in new[] { TowerBlock("Tower1", -3.5f, -3.5f, stable.transform), TowerBlock("Tower1", -2.5f, -3.5f, stable.transform),
			TowerBlock("TopTower1", -3, -2.5f, stable.transform, true), TowerBlock("Tower2", 3, -3.5f, unstable.transform),
			TowerBlock("Tower2", 3, -2.5f, unstable.transform), TowerBlock("TopTower2", 3, -1.5f, unstable.transform, true) })
			Add<BlockCollision>(block);
		// What TowerSelect's hover looks for: behind each tower a box tagged Tower that the ray meets beside
		// the blocks; kinematic and of no mass, so that TheMath may count it among the tower's children.
		foreach (GameObject tower in new[] { stable, unstable })
		{
			GameObject hover = Box("Hover", tower.transform.position.x, tower.transform.position.y, 3, 4, tower.transform);
			hover.transform.position += Vector3.forward * 2;
			hover.tag = "Tower";
			Body(hover, true).mass = 0;
		}
		MiniGameUfo();
		GameObject marks = Make("MarksMiniGame", 0, 1);
		Make("questionMark_Minigame", 0, 1, marks.transform);
		foreach (string arrow in new[] { "High", "Low" })
		{
			GameObject holder = Make("Arrow_" + arrow, arrow == "High" ? -3 : 3, 1, marks.transform);
			// Each holder starts its bounce_High or bounce_Low animation as it is built.
			Add<Animation>(holder, a => a.Play("bounce_" + arrow));
			Make("b_Arrow" + arrow, arrow == "High" ? -3 : 3, 1, holder.transform);
		}
		// The mini game tutorial appears only in the first select level of the build order.
		if (scene == Array.Find(Names(), n => n.EndsWith("cc"))) Add<MiniGameTutorial>(Make("MiniGameTutorial"));
	}

	// A block-removal mini game: a tower whose side blocks may go and whose middle holds up the top.
	static void RemoveLevel()
	{
		Make("World");
		EventCapture();
		Add<TowerRemove>(Make("Level"), t => { t.numberBlocks = 6; t.numberMinimumTower = 3; t.underHeight = -2; });
		Box("Ground", 0, -4.5f, 14, 1);
		GameObject tower = Make("Tower", 0, -3);
		// Tags name each block's role; TowerBlock makes the name from the tag, so both needed
		// blocks are called neededBlock.
		TowerBlock("needed", 0, -3.5f, tower.transform);
		TowerBlock("needed", 0, -2.5f, tower.transform);
		TowerBlock("top", 0, -1.5f, tower.transform, true);
		TowerBlock("basic", -1, -3.5f, tower.transform);
		TowerBlock("superficial", -1, -2.5f, tower.transform);
		TowerBlock("unneeded", 1, -3.5f, tower.transform);
		TowerBlock("unneeded", 1, -2.5f, tower.transform);
		MiniGameUfo();
	}

	// Tower blocks that a press detaches (ClickVanish), with no Drag to take the same press.
	static void ClickVanishScene()
	{
		Camera();
		Box("Ground", 0, -4.5f, 14, 1);
		Add<Tower>(Make("Tower"));
		for (int i = 0; i < 3; i++)
		{
			// Three unit blocks stacked on the ground from y -3.5, named TowerBlock01 to
			// TowerBlock03.
			GameObject block = Box("TowerBlock0" + (i + 1), 0, -3.5f + i, 1, 1);
			block.tag = "Tower";
			Body(block);
			Add<ClickVanish>(block);
		}
	}

	static void Level(string scene)
	{
		// A scene that is in no sequence is left empty.
		if (!levels.ContainsKey(scene)) return;
		// The cc test comes first, so a name that starts with mini and ends with cc is a select
		// level.
		if (scene.EndsWith("cc")) SelectLevel(scene);
		else if (scene.StartsWith("mini")) RemoveLevel();
		else BuildLevel(scene);
	}
}
