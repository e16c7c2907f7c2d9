// Builds each scene that the scripts expect: the objects, names, tags, children and inspector
// values that they look up, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public static class Scenes
{
	public static bool tablet, login;

	static readonly string[] menus = { "Start", "Menu_Main", "Menu_tiers", "Intro_PC", "Intro_Tablet", "Ending_PC", "Ending_Tablet", "Tier_1", "Tier_2", "Tier_3", "Tier_4" };

	/// <summary>The scenes in build order: the menus, then every level that a sequence names.</summary>
	public static string[] Names()
	{
		List<string> names = new List<string>(menus);
		foreach (string file in new[] { "levelSequence.xml", "levelSequence_tablet.xml" })
		{
			XmlDocument xml = new XmlDocument();
			xml.Load(Path.Combine(Runtime.ResourcesPath, file));
			foreach (XmlNode level in xml.GetElementsByTagName("Level"))
				if (!names.Contains(level.InnerText)) names.Add(level.InnerText);
		}
		return names.ToArray();
	}

	static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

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
				break;
			case "Menu_Main": Add<MenuMain>(Make("MenuMain")); break;
			case "Menu_tiers": Add<MenuTiers>(Make("MenuTiers")); break;
			case "Intro_PC": Camera(); Add<Intro_PC>(Make("Intro")); break;
			case "Intro_Tablet": Camera(); Add<Intro_Tablet>(Make("Intro")); break;
			case "Ending_PC": Camera(); Add<Ending_PC>(Make("Ending")); break;
			case "Ending_Tablet": Camera(); Add<Ending_Tablet>(Make("Ending")); break;
			default:
				if (scene.StartsWith("Tier_")) Add<MenuLevels>(Make("MenuLevels"), m => m.tierScene = scene);
				break;
		}
	}

	static GameObject Camera()
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -20);
		Add<Camera>(camera);
		return camera;
	}
}
