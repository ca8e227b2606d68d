using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class MenuTests
{
	readonly string server = Play.Folder();

	/// <summary>A user registered by typed commands, on the home panel of the MenuScene.</summary>
	internal Session Menu()
	{
		Session s = Play.Start(server: server);
		foreach (string command in new[] { "touch 10 10", "wait 2", "type userNameInput tester", "tap Submit", "wait 3", "tap Start", "wait 3" })
			s.Do(command);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		return s;
	}

	static ShootUpUserData User { get { return ShootUpUserData.Instance; } }

	/// <summary>A value the server stand-in keeps for the user.</summary>
	long Saved(string key)
	{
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
			Assert.DoesNotContain("fuelRecoverTime", home);
			User.setFuel(-1);
			Assert.Matches("fuelRecoverTime = 14 : (60|59)", s.Do("wait 1") + s.Do("show"));
		}
	}

	[Fact]
	public void BulletUpgradeNeedsCoinsThenRaisesLevelShotsAndSavesIt()
	{
		using (Session s = Menu())
		{
			Assert.Contains("コインが足りない", s.Do("tap btn_bullet") + s.Do("show"));
			Assert.Equal(0, User.getBulletLevel());
			User.setCoin(150);
			s.Do("wait 1");
			s.Do("tap btn_bullet");
			string shown = s.Do("wait 1") + s.Do("show");
			Assert.Contains("home/bulletMaximLabel = 35", shown);
			Assert.Contains("home/bulletNextGoldLabel = 200", shown);
			Assert.Contains("header/CoinLabel = 50", shown);
			Assert.Equal(35, User.getBulletShotLimit());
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
			Assert.DoesNotContain("result_getCard", s.Do("wait 1") + s.Do("show"));
			User.setBoxBronze(2);
			s.Do("tap btn_box0");
			string shown = s.Do("wait 1") + s.Do("show");
			Assert.Equal(1, User.getBoxBronze());
			Assert.Equal(1, Saved("treasurebox1"));
			Assert.Contains("home/boxBronzeLabel = 1", shown);
			Assert.Matches("result_getCard/Label_object = (CARD|100 COIN)", shown);
			Assert.Matches("result_getCard/Label_get = (GET!!|LEVEL UP!!)", shown);
		}
	}

	static string Label(string path) { return GameObject.Find("UI Root/Panels/" + path).GetComponent<UILabel>().text; }

	[Fact]
	public void GameReadyDealsOwnedCardsAndAMissionAndShufflesUnlockedCardsAtARisingCost()
	{
		using (Session s = Menu())
		{
			s.Do("tap btn_play");
			string[] owned = CardManager.GetInstanse().haveCards.Select(c => c.name).ToArray();
			string[] dealt = { Label("game_pr/Card1/nameLabel"), Label("game_pr/Card2/nameLabel"), Label("game_pr/Card3/nameLabel") };
			Assert.Equal(owned.OrderBy(n => n), dealt.OrderBy(n => n));
			Assert.Equal(GameConfigObject.Instance.missionData.blockCount.ToString(), Label("game_pr/MissionCount"));
			Assert.Contains("コインが足りない", s.Do("wait 1") + s.Do("tap shuffleButton") + s.Do("show"));
			Assert.Contains("まだデッキが作られてない", s.Do("wait 1") + s.Do("tap btn_deck") + s.Do("show"));
			User.setCoin(100);
			s.Do("tap Card1");
			string costs = "";
			for (int i = 0; i < 6; i++)
			{
				s.Do("tap shuffleButton");
				s.Do("wait 1");
				costs += Label("game_pr/shuffle/ShaffleCostLabel") + " ";
			}
			Assert.Equal("10 15 20 30 - - ", costs);
			Assert.Equal(20, User.getCoin());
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
			Assert.Equal(2, Saved("hit_point"));
			Engine.LoadScene("MenuScene");
			User.setFuel(0, true);
			s.Do("wait 1");
			s.Do("tap btn_play");
			string refused = s.Do("wait 1") + s.Do("tap btn_start") + s.Do("wait 2") + s.Do("show");
			Assert.Contains("燃料が足りない", refused);
			Assert.DoesNotContain("== scene", refused);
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
			Assert.Equal(0f, GameObject.Find("UI Root/Panels/home").transform.localPosition.x);
			Assert.Null(GameObject.Find("UI Root/FinishDialog"));
			s.Do("key escape");
			Assert.NotNull(GameObject.Find("UI Root/FinishDialog"));
			s.Do("key escape");
			Assert.Null(GameObject.Find("UI Root/FinishDialog"));
		}
	}
}
