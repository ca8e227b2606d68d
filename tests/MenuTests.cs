/*
 * Menu-scene tests that drive the game by typed commands on a Session. Each test gets a registered
 * user on the home panel from Menu(), then taps, waits, and checks three things: the text from
 * "show", the ShootUpUserData singleton, and users.json in the test's server folder, read through
 * Saved and SavedDeck. Label, Node and Sprite look up widgets by their paths under UI Root/Panels.
 * Most checks come straight after the tap or wait they test, because many panels only update after
 * a wait.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// xUnit builds a new class instance for each test, so each test gets its own folder and its
	/// own users.json.
	/// </summary>
	readonly string server = Play.Folder();

	/// <summary>A user registered by typed commands, on the home panel of the MenuScene.</summary>
	internal Session Menu()
	{
		// Passing the folder makes the session's saves land in the file that Saved and SavedDeck
		// read.
		Session s = Play.Start(server: server);
		Play.Register(s, "tester");
		s.Do("tap title_3/Start");
		s.Do("wait 3");
		// Guards every test: if the title did not reach MenuScene within the three-second wait,
		// the test fails here rather than at a later missing widget.
		Assert.Equal("MenuScene", Application.loadedLevelName);
		return s;
	}

	/// <summary>
	/// Read on every use, so after a log-out the test sees whichever instance is current.
	/// </summary>
	static ShootUpUserData User { get { return ShootUpUserData.Instance; } }

	/// <summary>A value the server stand-in keeps for the user.</summary>
	long Saved(string key)
	{
		// Takes the first property of the root object, so it expects the file to hold one user. A
		// missing key or a non-numeric value throws rather than returning a default.
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(server, "users.json"))))
			return doc.RootElement.EnumerateObject().First().Value.GetProperty("Values").GetProperty(key).GetInt64();
	}

	[Fact]
	public void HomeShowsFuelCoinsLevelAndExperienceThenARefillCountdownOnceFuelIsSpent()
	{
		using (Session s = Menu())
		{
			string home = s.Do("show");
			Assert.Contains("header/fuel = 3", home);
			Assert.Contains("header/CoinLabel = 0", home);
			Assert.Contains("header/level = Lv 1", home);
			Assert.Contains("header/ExpProgressbar = [0.00]", home);
			// No countdown is shown while fuel is at its full 3.
			Assert.DoesNotContain("fuelRecoverTime", home);
			User.setFuel(-1);
			// Either countdown is accepted, since a second may tick during the one-second wait.
			Assert.Matches("fuelRecoverTime = (15 : 00|14 : 59)", s.Do("wait 1") + s.Do("show"));
			// Twenty minutes away with two spent: one refill, and the five minutes past it count toward the next.
			User.setFuel(-1);
			// Ticks are 100 ns, so 1200 * 10000000 ticks is 1200 s, twenty minutes. With a
			// 15-minute refill, one unit comes back and 5 minutes remain toward the next, giving
			// 10 : 00.
			User.setLastGamePlayTime_msec(System.DateTime.Now.Ticks - 1200 * 10000000L);
			string back = s.Do("wait 1") + s.Do("show");
			Assert.Contains("header/fuel = 2", back);
			Assert.Matches("fuelRecoverTime = (10 : 00|9 : 59)", back);
		}
	}

	[Fact]
	public void BulletUpgradeNeedsCoinsThenRaisesLevelShotsAndSavesIt()
	{
		using (Session s = Menu())
		{
			// With 0 coins the tap only shows the not-enough-coins message, and the level stays 0.
			Assert.Contains("コインが足りない", s.Do("tap btn_bullet") + s.Do("show"));
			Assert.Equal(0, User.getBulletLevel());
			// After 150 coins the upgrade leaves 50, so the first level cost 100. The next costs
			// 200, and the shot limit becomes 35.
			User.setCoin(150);
			s.Do("wait 1");
			s.Do("tap btn_bullet");
			string shown = s.Do("wait 1") + s.Do("show");
			Assert.Contains("home/bulletMaximLabel = 35", shown);
			Assert.Contains("home/bulletNextGoldLabel = 200", shown);
			Assert.Contains("header/CoinLabel = 50", shown);
			Assert.Equal(35, User.getBulletShotLimit());
			// Level and gold are checked in the server file too, so the upgrade has been written
			// through, not only held locally.
			Assert.Equal(1, Saved("weapon"));
			Assert.Equal(50, Saved("gold"));
		}
	}

	[Fact]
	public void ABoxIsUsedUpAndTheResultPopupShowsWhatItGave()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_box0");
			// Without a bronze box the tap opens no result popup.
			Assert.DoesNotContain("result_getCard", s.Do("wait 1") + s.Do("show"));
			User.setBoxBronze(2);
			s.Do("tap btn_box0");
			string shown = s.Do("wait 1") + s.Do("show");
			Assert.Equal(1, User.getBoxBronze());
			Assert.Equal(1, Saved("treasurebox1"));
			Assert.Contains("home/boxBronzeLabel = 1", shown);
			// The box's draw is random, so either outcome is accepted.
			Assert.Matches("result_getCard/Label_object = (CARD|100 COIN)", shown);
			Assert.Matches("result_getCard/Label_get = (GET!!|LEVEL UP!!)", shown);
		}
		using (Session s = Menu())
		{
			// Every bronze card at its top level: the first box of the session pays coins.
			foreach (int type in new[] { 101004, 101035, 101040 })
			{
				// A card id here is type * 10 plus a level digit. For example, 1010040 is removed
				// and 1010044 added for type 101004, putting every bronze card at level 4.
				CardManager.GetInstanse().disCardId(type * 10, true);
				CardManager.GetInstanse().AddCard(type * 10 + 4);
			}
			User.setBoxBronze(1);
			string coins = s.Do("tap btn_box0");
			// Checked before any wait: the popup's scale tween is already running from the tap
			// itself.
			Assert.True(GameObject.Find("UI Root/Panels/result_getCard/tweenObject").GetComponent<TweenScale>().enabled);
			coins += s.Do("wait 1") + s.Do("show");
			Assert.DoesNotContain("Exception", coins);
			// With no card left to raise, the box pays 200 coins, not the 100 seen in the first
			// session.
			Assert.Contains("result_getCard/Label_object = 200 COIN", coins);
			Assert.Contains("result_getCard/Label_get = GET!!", coins);
		}
	}

	/// <summary>
	/// GameObject.Find returns null for a wrong path, so a typo fails here with a null reference.
	/// </summary>
	static string Label(string path) { return GameObject.Find("UI Root/Panels/" + path).GetComponent<UILabel>().text; }

	[Fact]
	public void GameReadyDealsOwnedCardsAndAMissionAndShufflesUnlockedCardsAtARisingCost()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_play");
			string[] owned = CardManager.GetInstanse().haveCards.Select(c => c.name).ToArray();
			string[] dealt = { Label("game_pr/Card1/nameLabel"), Label("game_pr/Card2/nameLabel"), Label("game_pr/Card3/nameLabel") };
			// Compared after sorting because only which cards are dealt is checked, not their slot
			// order.
			Assert.Equal(owned.OrderBy(n => n), dealt.OrderBy(n => n));
			Assert.Equal(GameConfigObject.Instance.missionData.blockCount.ToString(), Label("game_pr/MissionCount"));
			Assert.Contains("コインが足りない", s.Do("wait 1") + s.Do("tap shuffleButton") + s.Do("show"));
			Assert.Contains("まだデッキが作られてない", s.Do("wait 1") + s.Do("tap btn_deck") + s.Do("show"));
			User.setCoin(100);
			s.Do("tap Card1");
			string costs = "";
			// From 100 coins the six taps leave 20, so 80 is spent in all. The label read after
			// each tap steps 10, 15, 20, 30 and then shows "-" once no shuffle is left.
			for (int i = 0; i < 6; i++)
			{
				s.Do("tap shuffleButton");
				s.Do("wait 1");
				costs += Label("game_pr/shuffle/ShaffleCostLabel") + " ";
			}
			Assert.Equal("10 15 20 30 - - ", costs);
			Assert.Equal(20, User.getCoin());
			// Card1, tapped before the shuffles, keeps the card it was first dealt.
			Assert.Equal(dealt[0], Label("game_pr/Card1/nameLabel"));
		}
	}

	[Fact]
	public void StartSpendsOneFuelAndSavesThenLoadsTheRunAndRefusesWithoutFuel()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_play");
			s.Do("wait 1");
			Assert.Contains("== scene hocofugu", s.Do("tap btn_start") + s.Do("wait 2"));
			Assert.Equal(2, User.getFuel());
			// Fuel goes from 3 to 2 and is saved under hit_point.
			Assert.Equal(2, Saved("hit_point"));
			Engine.LoadScene("MenuScene");
			User.setFuel(0, true);
			s.Do("wait 1");
			s.Do("tap btn_play");
			string refused = s.Do("wait 1") + s.Do("tap btn_start") + s.Do("wait 2") + s.Do("show");
			Assert.Contains("燃料が足りない", refused);
			// The refusal shows its message and loads no scene.
			Assert.DoesNotContain("== scene", refused);
		}
	}

	[Fact]
	public void ASecondTapOnStartWhileItsColliderIsOffIsIgnored()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_play");
			s.Do("wait 1");
			s.Do("tap btn_start");
			// 0.7 s falls inside the time the start button's collider is off, so the second tap
			// reaches no collider.
			s.Do("wait 0.7");
			Assert.Contains("hit nothing", s.Do("tap btn_start"));
			s.Do("wait 2");
			// Fuel dropping by exactly one shows that only one start was taken.
			Assert.Equal(2, User.getFuel());
		}
	}

	[Fact]
	public void TheBackKeyWalksBackThroughPanelsAndOnHomeTogglesTheFinishDialog()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_play");
			s.Do("wait 1");
			s.Do("key escape");
			s.Do("wait 1");
			// From game_pr, escape slides home back to x 0 without opening the finish dialog.
			Assert.Equal(0f, GameObject.Find("UI Root/Panels/home").transform.localPosition.x);
			Assert.Null(GameObject.Find("UI Root/FinishDialog"));
			s.Do("key escape");
			Assert.NotNull(GameObject.Find("UI Root/FinishDialog"));
			s.Do("key escape");
			Assert.Null(GameObject.Find("UI Root/FinishDialog"));
		}
	}

	/// <summary>
	/// List nodes are named by their six-digit index, such as 000000 for the first.
	/// </summary>
	static ItemCard Node(string panel, string name) { return GameObject.Find("UI Root/Panels/" + panel + "/cardListView/" + name).GetComponent<ItemCard>(); }

	static string Sprite(string button) { return GameObject.Find("UI Root/Panels/card_main/" + button).GetComponent<UISprite>().spriteName; }

	[Fact]
	public void TheCardListSortsItsNodesGreysTheActiveSortAndOpensTheDetail()
	{
		using (Session s = Menu())
		{
			CardManager.GetInstanse().AddCard(1030010, true);
			CardManager.GetInstanse().AddCard(1010041, true);
			s.Do("tap btn_card");
			Assert.Equal(1030010, Node("card_main", "000000").cardId);
			// The active sort's button shows btn_ye and the others btn_bk; rarity is the sort on
			// opening.
			Assert.Equal("btn_ye btn_bk btn_bk", Sprite("sortRaretyButton") + " " + Sprite("sortLevelButton") + " " + Sprite("sortIDButton"));
			s.Do("tap sortLevelButton");
			Assert.Equal(1010041, Node("card_main", "000000").cardId);
			s.Do("tap sortIDButton");
			// Three starting cards plus the two added make five nodes, so index 4 is the last,
			// where the ID sort puts 1030010.
			Assert.Equal(1030010, Node("card_main", "000004").cardId);
			Assert.Equal("btn_bk btn_bk btn_ye", Sprite("sortRaretyButton") + " " + Sprite("sortLevelButton") + " " + Sprite("sortIDButton"));
			// The active sort's UIButton is turned off, so tapping it again does nothing.
			Assert.False(GameObject.Find("UI Root/Panels/card_main/sortIDButton").GetComponent<UIButton>().enabled);
			s.Do("wait 1");
			s.Do("tap card_main/cardListView/000001");
			ItemCard shown = GameObject.Find("UI Root/Panels/card_detail/tweenObject/CardNode(Clone)").GetComponent<ItemCard>();
			Assert.Equal("弾数アップ 開始時の弾数が10%増える 1", shown.nameLabel.text + " " + shown.textLabel.text + " " + shown.level);
			// A level-1 card shows two active star objects.
			Assert.Equal(2, shown.levelStars.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
		}
	}

	[Fact]
	public void AfterABoxWasOpenedTheCardListsDetailStillShowsInCardDetail()
	{
		using (Session s = Menu())
		{
			User.setBoxBronze(1);
			s.Do("tap btn_box0");
			s.Do("wait 1");
			s.Do("tap btn_next");
			s.Do("wait 1");
			s.Do("tap btn_card");
			s.Do("wait 1");
			s.Do("tap card_main/cardListView/000000");
			// The non-empty check keeps the equality below from passing on two blank labels.
			Assert.NotEqual("", Label("card_main/cardListView/000000/nameLabel"));
			Assert.Equal(Label("card_main/cardListView/000000/nameLabel"), Label("card_detail/tweenObject/CardNode(Clone)/nameLabel"));
		}
	}

	/// <summary>A deck the server stand-in keeps for the user.</summary>
	string SavedDeck(int id)
	{
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(server, "users.json"))))
		{
			JsonElement deck = doc.RootElement.EnumerateObject().First().Value.GetProperty("Decks").GetProperty(id.ToString());
			// JsonElement's ToString gives a number's raw text, so the result compares directly
			// with the slots string.
			return deck.GetProperty("card_type_id1") + " " + deck.GetProperty("card_type_id2") + " " + deck.GetProperty("card_type_id3");
		}
	}

	[Fact]
	public void ADeckIsBoughtWithCoinsThenFilledUnsetAndSaved()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_card");
			s.Do("wait 1");
			s.Do("tap card_main/btn_deck");
			Assert.Contains("コインが足りない", s.Do("tap deck_1_btn") + s.Do("show"));
			User.setCoin(1000);
			s.Do("tap deck_1_btn");
			Assert.Equal(1, User.getIsOpenDeck1());
			// Opening deck 1 costs all 1000 coins.
			Assert.Equal(0, User.getCoin());
			s.Do("tap deck_1_btn");
			// Tapping node 000001 twice before saving leaves deck 0 unsaved, as the null check
			// after btn_save shows.
			foreach (string node in new[] { "000000", "000001", "000001" }) s.Do("tap card_select/cardListView/" + node);
			s.Do("tap btn_save");
			Assert.Null(User.LoadDeck(0));
			s.Do("tap slot0");
			s.Do("tap card_select/cardListView/000002");
			s.Do("tap card_select/cardListView/000000");
			string slots = string.Join(" ", new[] { "slot0", "slot1", "slot2" }.Select(n => GameObject.Find("UI Root/Panels/card_select/slots/" + n).GetComponent<ItemCard>().cardData.cardType));
			// The slot taps leave slot0, slot1 and slot2 holding these types in this order.
			Assert.Equal("101035 101040 101004", slots);
			s.Do("tap btn_save");
			Assert.Equal(slots, string.Join(" ", User.LoadDeck(0).Select(c => c.cardType)));
			// The deck matches both locally and in the server file.
			Assert.Equal(slots, SavedDeck(0));
			Assert.Contains("card_deck/deck1/card1/nameLabel", s.Do("wait 1") + s.Do("show"));
		}
	}

	[Fact]
	public void ASavedDeckChosenOnGameReadyLocksItsCardsForTheRunAndThenCoolsDown()
	{
		using (Session s = Menu())
		{
			User.setIsOpenDeck1(1);
			// Deck index 0 is the one deck_1_btn selects.
			User.SaveDeck(0, new[] { 101040, 101004, 101035 });
			s.Do("tap btn_play");
			s.Do("wait 1");
			s.Do("tap game_pr/btn_deck");
			Assert.Equal("使うデッキを選択しよう！", GameObject.Find("UI Root/Panels/card_deck/HintLabel").GetComponent<UILabel>().text);
			s.Do("tap deck_1_btn");
			s.Do("wait 1");
			ItemCard[] cards = GameReadyPanel.Instance.cards;
			Assert.Equal("101040 101004 101035", string.Join(" ", cards.Select(c => c.cardData.cardType)));
			Assert.True(cards.All(c => c.isDeckLock));
			// A locked deck removes the shuffle panel for this run.
			Assert.Null(GameObject.Find("UI Root/Panels/game_pr/shuffle"));
			s.Do("tap btn_start");
			s.Do("wait 2");
			// Starting the run stamps the deck's last-use time.
			Assert.NotEqual(0, User.GetLastUseTime_Deck0());
			Engine.LoadScene("MenuScene");
			s.Do("wait 1");
			s.Do("tap btn_play");
			s.Do("wait 1");
			s.Do("tap game_pr/btn_deck");
			// The cooldown counts down from 30 minutes; the pattern allows for seconds passing.
			Assert.Matches("card_deck/deck1/UseDeck0_count = デッキ再使用可能まで (30 : 00|29 : [0-5][0-9])", s.Do("wait 1") + s.Do("show"));
			s.Do("tap deck_1_btn");
			// During the cooldown the deck's cards are not locked.
			Assert.False(GameReadyPanel.Instance.cards[0].isDeckLock);
		}
	}

	static PlaneSelectPanel Planes { get { return PlaneSelectPanel.Instance; } }

	[Fact]
	public void AnAirframeUnlocksOnlyWhenItsConditionIsMetAndOnlyAnOwnedOneIsSaved()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_plane");
			s.Do("wait 1");
			Assert.Contains("nowPlaneNameLabel = スタンダード", s.Do("show"));
			s.Do("tap rightButton");
			string locked = s.Do("wait 1") + s.Do("show");
			Assert.Contains("openButtonLabel = 3000 コイン消費", locked);
			Assert.Contains("nowPlaneEffectLabel = 獲得コインが120%になる", locked);
			// The locked airframe's open button stays off, so the tap below spends nothing and
			// saving is refused.
			Assert.False(Planes.openButton.isEnabled);
			s.Do("tap openButton");
			Assert.Contains("まだ機体が解放されてない", s.Do("tap airplane_select/btn_save") + s.Do("show"));
			Assert.Equal(1, User.getAirPlaneType());
			s.Do("tap rightButton");
			s.Do("wait 1");
			Assert.Contains("openButtonLabel = Lv 5 到達", s.Do("show"));
			Assert.False(Planes.openButton.isEnabled);
			User.setLevel(5, true);
			User.setCoin(3000);
			// Moving away and back refreshes the open button after the level and coins change.
			s.Do("tap leftButton");
			s.Do("wait 1");
			s.Do("tap rightButton");
			s.Do("wait 1");
			Assert.True(Planes.openButton.isEnabled);
			s.Do("tap leftButton");
			s.Do("wait 1");
			// Going back to airframe 2 shows the button still enabled for it.
			Assert.True(Planes.openButton.isEnabled);
			s.Do("tap openButton");
			Assert.Equal(0, User.getCoin());
			Assert.True(PlaneManager.GetInstance().isHavePlane(2));
			s.Do("tap airplane_select/btn_save");
			Assert.Equal(2, User.getAirPlaneType());
			Assert.Equal(2, GameConfigObject.Instance.planeData.airFrameId);
			// Saving writes the airframe to the user, the run config and the server file alike.
			Assert.Equal(2, Saved("airframe"));
		}
	}

	[Fact]
	public void SettingsFollowTheSignInStateAndOpenTheLinksWithTheAppVersion()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_config");
			Assert.NotNull(GameObject.Find("UI Root/Config_Dialog/google_Btn"));
			// Before sign-in, only the sign-in button is shown; after it and a two-second wait,
			// the trophy button replaces it.
			Assert.Null(GameObject.Find("UI Root/Config_Dialog/trophy_Btn"));
			s.Do("tap google_Btn");
			s.Do("wait 2");
			Assert.Null(GameObject.Find("UI Root/Config_Dialog/google_Btn"));
			Assert.Contains("show achievements", s.Do("tap trophy_Btn"));
			Assert.Contains("OpenURL https://", s.Do("tap btn_info"));
			Assert.Contains("&entry_appli=1.0.0", s.Do("tap btn_question"));
			s.Do("tap btn_option");
			Assert.NotNull(GameObject.Find("OptionDialog"));
		}
	}

	[Fact]
	public void LogOutClearsTheSavedUserAndTheTitleStartsANewOne()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_config");
			s.Do("tap btn_logout");
			// Declining the log-out keeps everything: play still opens, with the three starting
			// cards and airframe 1.
			s.Do("tap rogout/btn_no");
			Assert.DoesNotContain("Exception", s.Do("wait 1") + s.Do("tap btn_play") + s.Do("wait 1"));
			Assert.Equal(3, CardManager.GetInstanse().haveCards.Count);
			Assert.True(PlaneManager.GetInstance().isHavePlane(1));
			s.Do("tap btn_config");
			s.Do("tap btn_logout");
			Assert.Contains("== scene TitleScene", s.Do("tap rogout/btn_yes"));
			// Confirming the log-out returns to TitleScene with an empty display id and name, and
			// the title then shows a user id label.
			Assert.Equal("", User.getDisplay_id());
			Assert.Equal("", User.getUserName());
			Assert.Contains("title_1/userIDLabel", s.Do("wait 2") + s.Do("show"));
		}
	}
}

