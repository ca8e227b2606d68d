// SplashScene's successors up to the menu's door: TitleScene, InitScene and MaintenanceScene, and the
// prefabs the title scenes instantiate.
using UnityEngine;

public static partial class Scenes
{
	static partial void TitlePrefabs()
	{
		Engine.RegisterPrefab("Prefab/GameConfig", Make.Obj("GameConfig").Add<GameConfigObject>().gameObject);
		Engine.RegisterPrefab("Prefab/Extra/SoundManager", Make.Obj("SoundManager").Add<SoundManager>().gameObject);
		GameObject window = Make.Obj("MessageWindow");
		window.Add<UIPanel>();
		MessageWindow mw = window.Add<MessageWindow>(m =>
		{
			// The open tween scales from zero over 0.2 and is added disabled, so it waits until it
			// is played.
			m.openTweeener = Make.Obj("openTween", window).Add<TweenScale>(t => { t.from = Vector3.zero; t.duration = 0.2f; t.enabled = false; });
			m.CloseButton = Make.Obj("CloseButton", window);
		});
		// This is wired after Add returns because the EventDelegate needs the finished
		// MessageWindow.
		mw.CloseButton.Add<UIButton>(u => u.onClick.Add(new EventDelegate(mw, "Close")));
		Engine.RegisterPrefab("Prefab/Menu/MessageWindow", window);
	}
}

public static partial class Scenes
{
	/// <summary>An InitManager with the given modes, held back until its panel enables it.</summary>
	static InitManager Loader(GameObject on, bool enabled, bool initLoad = false, bool firstLogin = false, bool initUser = false, bool uuidLoad = false, bool handOver = false)
	{
		return on.Add<InitManager>(i =>
		{
			i.InitLoadMode = initLoad;
			i.FirstLoginMode = firstLogin;
			i.InitUserMode = initUser;
			i.UUIDLoadMode = uuidLoad;
			i.UUIDHandOverMode = handOver;
			// Because this is set inside init, the component is already disabled by the time Add
			// returns.
			i.enabled = enabled;
		});
	}

	/// <summary>A text field whose onChange calls method on target.</summary>
	static UIInput Input(GameObject parent, string name, MonoBehaviour target, string method)
	{
		GameObject field = Make.Obj(name, parent);
		return field.Add<UIInput>(i =>
		{
			i.label = Make.Label(field, "Label");
			i.onChange.Add(new EventDelegate(target, method));
		});
	}

	/// <summary>MenuManager with its panels under Panels, the finish dialog among them, as the menus have it.</summary>
	static GameObject Menus(string startPanel, out GameObject panels)
	{
		GameObject root = Make.Obj("UI Root");
		root.Add<UIRoot>();
		GameObject manager = Make.Obj("MenuManager", root);
		panels = Make.Obj("Panels", manager);
		// Here the finish dialog sits under Panels and is also MenuManager.dialog.
		GameObject dialog = Make.Obj("FinishDialog", panels, false);
		Make.Label(dialog, "Label", "Quit the game?");
		Btn<Yes_Btn>(dialog, "Yes_Btn", "QuitGame");
		Btn<No_Btn>(dialog, "No_Btn", "DialogClose", n => n.dialog = dialog);
		// An out parameter cannot be used inside a lambda, so it is copied into this local for the
		// init.
		GameObject panelsRoot = panels;
		manager.Add<MenuManager>(m => { m.StartPanelName = startPanel; m._UIRoot = panelsRoot; m.dialog = dialog; });
		return manager;
	}

	static partial void Title()
	{
		Make.MainCamera();
		Make.UserDataObject();
		// The GameConfig is made from its registered prefab only when no instance exists, so
		// entering the title again adds no second one.
		if (Engine.All<GameConfigObject>().Count == 0) Object.Instantiate(Resources.Load("Prefab/GameConfig"));
		GameObject panels;
		Menus("title_0", out panels);

		GameObject p0 = Make.Obj("title_0", panels);
		// Each title panel's InitManager sits on the panel itself, disabled and with only that
		// panel's modes set. title_0 sets InitLoadMode, title_1 sets FirstLoginMode and
		// InitUserMode, and title_2 sets UUIDLoadMode and UUIDHandOverMode.
		p0.Add<Title0Panel>(t => t.initmanager = Loader(p0, false, initLoad: true));
		TitleLogoPanel logo = p0.Add<TitleLogoPanel>();
		// The two link buttons call TitleLogoPanel's methods on the same panel object.
		Make.Button(p0, "GarvevikLink", logo, "OpenGarvevikLink");
		Make.Button(p0, "TordanixLink", logo, "OpenTordanixLink");

		GameObject p1 = Make.Obj("title_1", panels);
		Title1Panel t1 = p1.Add<Title1Panel>(t => t.initmanager = Loader(p1, false, firstLogin: true, initUser: true));
		// The input is set after Add because its onChange needs t1 to exist.
		t1.userNameInput = Input(p1, "userNameInput", t1, "OnUpDateUserName");
		Make.Button(p1, "Submit", t1, "OnSubmit");
		// The restore panel is reached by having MenuManager open title_2.
		Make.MenuButton(p1, "ToRestore", OnMenuListener._MenuEvent.OpenPanel, "title_2");

		GameObject p2 = Make.Obj("title_2", panels);
		Title2Panel t2 = p2.Add<Title2Panel>(t => t.initmanager = Loader(p2, false, uuidLoad: true, handOver: true));
		t2.userNameInput = Input(p2, "userNameInput", t2, "OnUpDateUserName");
		t2.userIDInput = Input(p2, "userIDInput", t2, "OnUpDateUserId");
		Make.Button(p2, "Submit", t2, "OnSubmit");
		Make.Button(p2, "Back", p2.Add<OnOpenPanel>(), "OpenFirstPanel");

		GameObject p3 = Make.Obj("title_3", panels);
		Title3Panel t3 = p3.Add<Title3Panel>();
		Make.Button(p3, "Start", t3, "GameStart");
	}

	/// <summary>Logs in and loads the masters behind a tip window, then the menu.</summary>
	static partial void Init()
	{
		Make.MainCamera();
		Make.UserDataObject();
		GameObject root = Make.Obj("UI Root");
		root.Add<UIRoot>();
		GameObject manager = Make.Obj("InitSceneManager", root);
		// Unlike the title panels' loaders, this one starts enabled, with UUIDLoadMode and
		// InitUserMode set.
		InitManager loader = Loader(manager, true, uuidLoad: true, initUser: true);
		manager.Add<InitSceneManager>(s => s.initManager = loader);
	}

	static partial void Maintenance()
	{
		// No user-data object is made here, and the quit dialog gets only a yes button.
		Make.MainCamera();
		GameObject root = Make.Obj("UI Root");
		root.Add<UIRoot>();
		Make.Label(root, "Label", "Under maintenance");
		GameObject dialog = Make.Obj("quitDialog", root, false);
		Make.Label(dialog, "Label", "Quit the game?");
		Make.Obj("MaintenanceMode", root).Add<MaintenanceMode>(m => m.quitDialog = dialog);
		Btn<Yes_Btn>(dialog, "Yes_Btn", "QuitGame");
	}
}
