// The scenes the game loads, built in code as Unity would load them: each scene's objects with the game's
// components, their inspector values and the names the code looks up. One file a group of scenes.
using UnityEngine;

public static partial class Scenes
{
	public static void Build(string name)
	{
		switch (name)
		{
			case "SplashScene": Splash(); break;
			case "TitleScene": Title(); break;
			case "InitScene": Init(); break;
			case "MaintenanceScene": Maintenance(); break;
			case "MenuScene": Menu(); break;
			case "hocofugu": Battle(); break;
			case "GameResultScene": Result(); break;
			case "AdTestScene": AdTest(); break;
			default: Debug.Log("(the host builds no scene " + name + ": it stays empty)"); break;
		}
	}

	/// <summary>Every prefab that Resources.Load asks for by path.</summary>
	public static void RegisterPrefabs()
	{
		TitlePrefabs();
		MenuPrefabs();
		BattlePrefabs();
		ResultPrefabs();
	}

	static partial void TitlePrefabs();
	static partial void MenuPrefabs();
	static partial void BattlePrefabs();
	static partial void ResultPrefabs();
	static partial void Title();
	static partial void Init();
	static partial void Maintenance();
	static partial void Menu();
	static partial void Battle();
	static partial void Result();

	/// <summary>The logo; a tap hides it, and once the root check has passed the title follows.</summary>
	static void Splash()
	{
		Make.MainCamera();
		GameObject logo = Make.Obj("logo", null, false);
		Make.Obj("SplashSceneManager").Add<SplashSceneManager>(s => s.logo = logo);
	}

	/// <summary>The ad and analytics plug-in's test screen: its buttons are drawn in OnGUI.</summary>
	static void AdTest()
	{
		Make.MainCamera();
		Make.Obj("Menu").Add<global::Menu>();
	}
}
