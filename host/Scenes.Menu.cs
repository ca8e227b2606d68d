// MenuScene: the home panel with header and footer, the game-ready panel, the box result popup, the card,
// deck and airframe panels, the settings and log-out dialogs, and the prefabs these instantiate.
using UnityEngine;

public static partial class Scenes
{
	static partial void MenuPrefabs()
	{
		GameObject node = Make.Obj("CardNode");
		node.Add<UITexture>();
		node.Add<UIButton>();
		node.Add<BoxCollider>();
		UIGrid stars = Make.Obj("levelStars", node).Add<UIGrid>();
		for (int i = 0; i < 5; i++) Make.Obj("star" + i, stars.gameObject).Add<UITexture>();
		node.Add<ItemCard>(c => c.levelStars = stars).lockIcon.SetActive(false);
		Engine.RegisterPrefab("Prefab/Menu/CardNode", node);

		GameObject plane = Make.Obj("PlaneSelectNode");
		plane.Add<UITexture>();
		plane.Add<SelectPlane>();
		Engine.RegisterPrefab("Prefab/Menu/PlaneSelectNode", plane);
		Engine.RegisterPrefab("Prefab/OpenEffect", Make.Obj("OpenEffect"));
	}

	/// <summary>MenuManager and ShootUpMainMenu on the UI root; Panels is MenuManager's _UIRoot, home the start panel.</summary>
	static partial void Menu()
	{
		Make.MainCamera();
		GameObject root = Make.Obj("UI Root");
		GameObject panels = Make.Obj("Panels", root);
		MenuManager menu = root.Add<MenuManager>(m => { m.StartPanelName = "home"; m._UIRoot = panels; });

		GameMenuPanel home = Make.Obj("home", panels).Add<GameMenuPanel>();
		Make.Button(home.gameObject, "btn_bullet", home, "UpgradeBullet");
		for (int i = 0; i < 4; i++) Make.Button(home.gameObject, "btn_box" + i, home, "OpenBox_" + i);

		GameObject header = Make.Obj("header", root);
		MenuHeader mh = header.Add<MenuHeader>();
		GameObject footer = Make.Obj("footer", root);
		footer.Add<MenuFooter>();
		root.Add<ShootUpMainMenu>(m =>
		{
			m.headerPanel = header;
			m.footerPanel = footer;
			m.fuel = Make.Label(header, "fuel").gameObject;
			m.level = Make.Label(header, "level").gameObject;
			m.coin = mh.CoinLabel.gameObject;
			m.LabelBox_bronz = home.boxBronzeLabel.gameObject;
			m.ExpProgressbar = Make.Obj("ExpProgressbar", header).Add<UISlider>();
			m.fuelGuage = Make.Obj("fuelGuage", header).Add<UISlider>();
			m.fuelRecoverTime = Make.Label(header, "fuelRecoverTime");
		});
		Sound(Make.MenuButton(footer, "btn_play", OnMenuListener._MenuEvent.OpenPanel, "game_pr"));
		Sound(Make.MenuButton(footer, "btn_card", OnMenuListener._MenuEvent.OpenPanel, "card_main"));
		Sound(Make.MenuButton(footer, "btn_plane", OnMenuListener._MenuEvent.OpenPanel, "airplane_select"));

		DeckPanel decks = CardDeck(panels);
		menu.DeckPanelObject = decks;
		GameReady(panels, decks);
		// Without a tween, CardDetailPanel.OnOpen leaves the box result alone and shows the card the list sets.
		// It is made before the box popup's, so CardDetailPanel.Instance finds it while both are open.
		CardDetailPanel detail = Make.Obj("card_detail", panels).Add<CardDetailPanel>();
		detail.playTween = null;
		Make.MenuButton(detail.gameObject, "btn_close", OnMenuListener._MenuEvent.HistoryBack);
		BoxResult(panels);
		CardList(panels);
		DeckSelect(panels);
		PlaneSelect(panels);

		GameObject rogout = Make.Obj("rogout", panels);
		Btn<LogoutPanel>(rogout, "btn_yes", "LogOut");
		Make.MenuButton(rogout, "btn_no", OnMenuListener._MenuEvent.HistoryBack);

		// The finish dialog is MenuManager.dialog, which the back key toggles on the home panel. It is
		// not put at Panels/FinishDialog: MenuManager.Update opens that one on every back press, in the
		// same frame as HistoryBack_Android toggles dialog, so the two would undo or drift from each other.
		GameObject finish = Make.Obj("FinishDialog", root, false);
		menu.dialog = finish;
		Btn<Yes_Btn>(finish, "btn_quit", "QuitGame");
		Btn<No_Btn>(finish, "btn_stay", "DialogClose", n => n.dialog = finish);

		Settings(root, footer);
	}

	/// <summary>A button whose onClick runs method on a component of type T on the button itself.</summary>
	static GameObject Btn<T>(GameObject parent, string name, string method, System.Action<T> init = null) where T : MonoBehaviour, new()
	{
		GameObject b = Make.Obj(name, parent);
		return Make.Click(b, b.Add(init), method);
	}

	/// <summary>The click sound that ClickSoundListener plays when a button is pressed.</summary>
	static GameObject Sound(GameObject button)
	{
		button.Add<ClickSoundListener>();
		return button;
	}

	/// <summary>A CardNode instance under parent, as the panels show cards.</summary>
	static ItemCard Card(GameObject parent, string name)
	{
		GameObject go = NGUITools.AddChild(parent, Resources.Load("Prefab/Menu/CardNode") as GameObject);
		go.name = name;
		return go.GetComponent<ItemCard>();
	}

	static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }

	/// <summary>Three cards that a tap locks, the shuffle (its button's parent is hidden for a chosen deck), the mission, start and deck choice.</summary>
	static void GameReady(GameObject panels, DeckPanel decks)
	{
		GameObject pr = Make.Obj("game_pr", panels);
		ItemCard[] cards = { Card(pr, "Card1"), Card(pr, "Card2"), Card(pr, "Card3") };
		foreach (ItemCard c in cards) c.GetComponent<UIButton>().onClick.Add(new EventDelegate(c, "setLock"));
		GameObject shuffle = Make.Obj("shuffle", pr);
		GameReadyPanel ready = pr.Add<GameReadyPanel>(r =>
		{
			r.cards = cards;
			r.DeckPanelObject = decks;
			r.shuffleButton = Make.Obj("shuffleButton", shuffle);
			r.ShaffleCostLabel = Make.Label(shuffle, "ShaffleCostLabel");
		});
		Make.Click(ready.shuffleButton, ready, "ShuffleCard");
		Make.Button(pr, "btn_deck", ready, "OpenSelectDeck");
		GameObject start = Sound(Make.MenuButton(pr, "btn_start", OnMenuListener._MenuEvent.Execute));
		start.Add<BoxCollider>();
		Make.Click(start, start.Add<MultiTapForbidden>(m => m.playButton = start), "ClickButton");
		Make.MenuButton(pr, "btn_back", OnMenuListener._MenuEvent.HistoryBack);
	}

	/// <summary>The popup of what a box gave: CardDetailPanel with its tween reads GameMenuPanel's result.</summary>
	static void BoxResult(GameObject panels)
	{
		GameObject result = Make.Obj("result_getCard", panels);
		result.Add<getCardPanel>();
		CardDetailPanel detail = result.Add<CardDetailPanel>();
		detail.tweenObject.Add<TweenScale>(t => { t.from = Vector3.zero; t.duration = 0.2f; t.enabled = false; });
		detail.playTween.tweenTarget = detail.tweenObject;
		GameObject next = Make.MenuButton(result, "btn_next", OnMenuListener._MenuEvent.HistoryBack);
		Make.Click(next, next.Add<TresureBox_nextBtn>(), "NextBtn");
	}

	/// <summary>A grid in a scroll view that the panels fill with nodes.</summary>
	static UIScrollView List(GameObject panel, string name)
	{
		GameObject view = Make.Obj(name, panel);
		view.Add<UIGrid>(g => g.maxPerLine = 3);
		return view.Add<UIScrollView>();
	}

	static void CardList(GameObject panels)
	{
		GameObject main = Make.Obj("card_main", panels);
		GameObject[] sorts = new GameObject[3];
		string[] names = { "sortRaretyButton", "sortLevelButton", "sortIDButton" };
		for (int i = 0; i < 3; i++)
		{
			sorts[i] = Make.Obj(names[i], main);
			sorts[i].Add<UISprite>();
			Make.Label(sorts[i], "Label", names[i].Substring(4, names[i].Length - 10));
		}
		CardListPanel list = main.Add<CardListPanel>(c =>
		{
			c.cardListView = List(main, "cardListView");
			c.sortRaretyButton = sorts[0];
			c.sortLevelButton = sorts[1];
			c.sortIDButton = sorts[2];
		});
		string[] sortMethods = { "Sort_Rarety", "Sort_Level", "Sort_ID" };
		for (int i = 0; i < 3; i++) Make.Click(sorts[i], list, sortMethods[i]);
		Make.Button(main, "btn_deck", list, "OpenSelectDeck");
		Make.MenuButton(main, "btn_back", OnMenuListener._MenuEvent.HistoryBack);
	}

	/// <summary>Three decks; decks 2 and 3 sit in a widget that the code hides until the one before is bought.</summary>
	static DeckPanel CardDeck(GameObject panels)
	{
		GameObject deck = Make.Obj("card_deck", panels);
		DeckPanel dp = deck.Add<DeckPanel>(d =>
		{
			for (int i = 1; i <= 3; i++)
			{
				GameObject box = Make.Obj("deck" + i, deck);
				box.Add<UIWidget>();
				GameObject btn = Make.Obj("deck_" + i + "_btn", box);
				Set(d, "deck_" + i + "_btn", btn.Add<UISprite>());
				Set(d, "deck_" + i + "_btn_label", Make.Label(btn, "deck_" + i + "_btn_label"));
				Set(d, "deckLockIcon_" + i, Make.Obj("deckLockIcon_" + i, btn).Add<UITexture>());
				Set(d, "UseDeck" + (i - 1) + "_count", Make.Label(box, "UseDeck" + (i - 1) + "_count"));
				Set(d, "itemCards" + i, new[] { Card(box, "card1"), Card(box, "card2"), Card(box, "card3") });
			}
		});
		for (int i = 1; i <= 3; i++)
			Make.Click(((UISprite)typeof(DeckPanel).GetField("deck_" + i + "_btn").GetValue(dp)).gameObject, dp, "SelectDeck" + i);
		Make.MenuButton(deck, "btn_back", OnMenuListener._MenuEvent.HistoryBack);
		return dp;
	}

	/// <summary>The deck editor: owned cards in a list, three slots that a tap empties, save.</summary>
	static void DeckSelect(GameObject panels)
	{
		GameObject select = Make.Obj("card_select", panels);
		GameObject slots = Make.Obj("slots", select);
		ItemCard[] set = { Card(slots, "slot0"), Card(slots, "slot1"), Card(slots, "slot2") };
		DeckSelectPanel ds = select.Add<DeckSelectPanel>(d => { d.setItemCards = set; d.cardListView = List(select, "cardListView"); });
		for (int i = 0; i < 3; i++) set[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(ds, "UnsetCard_" + i));
		Make.Button(select, "btn_save", ds, "SaveDeck");
		Make.MenuButton(select, "btn_back", OnMenuListener._MenuEvent.HistoryBack);
	}

	/// <summary>The airframe list with arrows, the unlock button (its label inside it) and save.</summary>
	static void PlaneSelect(GameObject panels)
	{
		GameObject select = Make.Obj("airplane_select", panels);
		PlaneSelectPanel ps = select.Add<PlaneSelectPanel>(p =>
		{
			p.scrollView = List(select, "scrollView");
			p.gridView = p.scrollView.GetComponent<UIGrid>();
			p.openButtonObject = Make.Obj("openButton", select);
			p.openButton = p.openButtonObject.Add<UIButton>();
			p.openButtonLabel = Make.Label(p.openButtonObject, "openButtonLabel");
		});
		ps.openButton.onClick.Add(new EventDelegate(ps, "OnUnlockButton"));
		ps.rightButton.onClick.Add(new EventDelegate(ps, "ClickRight"));
		ps.leftButton.onClick.Add(new EventDelegate(ps, "ClickLeft"));
		Make.Button(select, "btn_save", ps, "SavePlane");
		Make.MenuButton(select, "btn_back", OnMenuListener._MenuEvent.HistoryBack);
	}

	/// <summary>The footer's settings button and its dialog (sign-in, trophies, links, options, log-out).</summary>
	static void Settings(GameObject root, GameObject footer)
	{
		GameObject config = Make.Obj("Config_Dialog", root, false);
		GameObject button = Sound(Make.Obj("btn_config", footer));
		Config_Btn cb = button.Add<Config_Btn>(c =>
		{
			c.configDialog = config;
			c.google_Btn = Btn<Google_Btn>(config, "google_Btn", "SignIn_Google");
			c.trophy_Btn = Btn<Trophy_Btn>(config, "trophy_Btn", "OpenAchievements");
			c.gameCenter_Btn = Btn<GameCenter_Btn>(config, "gameCenter_Btn", "SignIn_GameCenter");
		});
		Make.Click(button, cb, "ConfigDialog_Open");
		Make.Button(config, "btn_close", cb, "ConfigDialog_Close");
		Btn<Infomation_Btn>(config, "btn_info", "OpenUrl");
		Btn<Question_Btn>(config, "btn_question", "OpenUrl");
		Make.MenuButton(config, "btn_logout", OnMenuListener._MenuEvent.PopupPanel, "rogout");
		GameObject option = Make.Obj("OptionDialog", root, false);
		Btn<Option_Btn>(config, "btn_option", "DialogOpen", o => o.optionDialog = option);
		Btn<Option_Btn>(option, "btn_close", "DialogClose", o => o.optionDialog = option);
	}
}
