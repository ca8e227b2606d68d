/*
 * Checks the result scene end to end through a Session. AfterRun registers a user, waits for
 * InitManager to load the masters, fills GameConfigObject with what a run leaves, lets an optional
 * callback change the user or config, then loads GameResultScene. Tests read the screen with
 * "show", tap through it, and compare ShootUpUserData and, when a server folder is passed, the
 * users.json that Saved reads. After NextButton, Popups closes the level-up popups until
 * FinishButton exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ResultTests
{
	/// <summary>A user registered and the masters loaded as at the title (InitManager), then what a run leaves
	/// on GameConfigObject (drops by id as count x price, the distance, the blocks of a 2-block mission), then
	/// the result scene, shown.</summary>
	static Session AfterRun(int mile, string drops, int missionBlocks = 0, Action<ShootUpUserData, GameConfigObject> before = null, string server = null)
	{
		Session s = Play.Start(server: server);
		InitManager init = null;
		Engine.Build(() =>
		{
			Make.UserDataObject();
			init = Make.Obj("InitManager").Add<InitManager>(m => m.InitLoadMode = m.FirstLoginMode = m.InitUserMode = true);
		});
		ShootUpUserData.Instance.setUserName("pilot");
		// Polls at most 20 times, about two seconds, and goes on even if InitManager never reports
		// isInited.
		for (int i = 0; i < 20 && !init.isInited; i++) s.Do("wait 0.1");
		Object.Instantiate(Resources.Load("Prefab/Extra/SoundManager"));
		GameConfigObject config = ((GameObject)Object.Instantiate(Resources.Load("Prefab/GameConfig"))).GetComponent<GameConfigObject>();
		s.Do("wait 0.1");
		config.missionData = new MissionManager.MissionData(1, "", 31, 2, 1);
		config.missionBlockCount = missionBlocks;
		config.mileCount = mile;
		config.resultDrop = new Dictionary<int, ShootUpManager.DropData>();
		// Each drop is "id:countxprice": "45:2x8" splits on ':' and 'x' into 45, 2 and 8, stored
		// as DropData(2, 8) under id 45. An empty string gives no drops, and a repeated id keeps
		// its last entry.
		foreach (string d in drops.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] p = d.Split(':', 'x');
			config.resultDrop[int.Parse(p[0])] = new ShootUpManager.DropData(int.Parse(p[1]), int.Parse(p[2]));
		}
		// Runs after the config is filled and before the scene loads, so a callback can override
		// any of it.
		before?.Invoke(ShootUpUserData.Instance, config);
		Engine.LoadScene("GameResultScene");
		s.Do("wait 1");
		return s;
	}

	/// <summary>Closes each popup of the level-ups and answers the levels they showed.</summary>
	static string Popups(Session s)
	{
		string levels = "";
		// Stops once FinishButton exists or after 20 rounds of half a second; CloseButton is
		// tapped only when the output shows a "(Clone)".
		for (int i = 0; i < 20 && GameObject.Find("FinishButton") == null; i++)
		{
			string shown = s.Do("show");
			int at = shown.IndexOf("Label_level = ");
			// 14 is the length of "Label_level = ", so this keeps the rest of that line; two
			// popups give "LEVEL 5;LEVEL 6;".
			if (at >= 0) levels += shown.Substring(at + 14).Split('\n')[0] + ";";
			if (shown.Contains("(Clone)")) s.Do("tap CloseButton");
			s.Do("wait 0.5");
		}
		return levels;
	}

	/// <summary>The values the server keeps for the (one) user.</summary>
	static string Saved(string server, params string[] keys)
	{
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(server, "users.json"))))
		{
			// Takes the first property of the root object as the user; GetProperty throws if a key
			// is missing.
			JsonElement values = doc.RootElement.EnumerateObject().First().Value.GetProperty("Values");
			return string.Join(" ", keys.Select(k => values.GetProperty(k).GetInt64()));
		}
	}

	[Fact]
	public void TheDropsAreCountedAtTheirPricesIntoCoinsRecordsAndTheServer()
	{
		string server = Play.Folder();
		// 5x1 + 3x2 + 2x8 gives 5 + 6 + 16 = 27 coins; the detail shows the second drop as silver
		// stars and the third as cosmic crystals.
		using (Session s = AfterRun(150, "20:5x1 40:3x2 45:2x8", 0, null, server))
		{
			string shown = s.Do("tap DetailButton") + s.Do("show");
			Assert.Contains("result/getCoinLabel = 27", shown);
			Assert.Contains("detail/silverStarLabel_count = x 3", shown);
			Assert.Contains("detail/silverStarLabel_coin = 6", shown);
			Assert.Contains("detail/cosmicCrystalLabel_coin = 16", shown);
			Assert.Contains("result/MileCountLabel = 150", shown);
			ShootUpUserData u = ShootUpUserData.Instance;
			// For a newly registered user the coins, total and record are all the 27 earned, and
			// both distance figures are 150.
			Assert.Equal((27, 27, 27, 150, 150), (u.getCoin(), u.getTotalCoin(), u.getMaxCoin(), u.getMile_HiScore(), u.getMile_total()));
			s.Do("tap NextButton");
			Popups(s);
			// Once the popups are closed, the server holds the same five values.
			Assert.Equal("27 27 27 150 150", Saved(server, "gold", "gold_total", "gold_record", "mile_record", "mile_total"));
		}
	}

	[Fact]
	public void AWorseRunKeepsTheRecordsAndThePlaneCoinBonusScalesTheCoins()
	{
		// The one drop is 10 x 3 = 30 coins; plane effect 100 with value 150 lifts it to 30 x 150
		// / 100 = 45, and the preset records of 100 coins and 500 miles stay.
		using (Session s = AfterRun(150, "41:10x3", 0, (u, c) => { u.setMaxCoin(100); u.setMile_HiScore(500); c.planeData.effectId = 100; c.planeData.effectValue_1 = 150; }))
		{
			string shown = s.Do("show");
			Assert.Contains("result/getCoinLabel = 45", shown);
			Assert.Contains("result/CoinMaxCountLabel = 100", shown);
			Assert.Contains("result/MileTotalCountLabel = 500", shown);
			Assert.Equal((45, 100, 500), (ShootUpUserData.Instance.getCoin(), ShootUpUserData.Instance.getMaxCoin(), ShootUpUserData.Instance.getMile_HiScore()));
		}
	}

	[Fact]
	public void ACompletedMissionGivesATreasureBoxAndAnOpenOneNone()
	{
		string server = Play.Folder();
		using (Session s = AfterRun(10, "", 2, (u, c) => c.isReturnComplete = true, server))
		{
			Assert.Contains("MissionInfo/MissionComplete = MISSION COMPLETE", s.Do("show"));
			s.Do("tap NextButton");
			s.Do("wait 2.5");
			Assert.Contains("RewardInfo/RewardGetLabel = GET!", s.Do("show"));
			ShootUpUserData u = ShootUpUserData.Instance;
			Assert.Equal(1, u.getBoxBronze() + u.getBoxSilver() + u.getBoxGold() + u.getBoxDiamond());
			Assert.Equal(string.Join(" ", u.getBoxBronze(), u.getBoxSilver(), u.getBoxGold(), u.getBoxDiamond()), Saved(server, "treasurebox1", "treasurebox2", "treasurebox3", "treasurebox4"));
		}
		// A one-block run with no return flag shows no completion and adds no box.
		using (Session s = AfterRun(10, "", 1))
		{
			Assert.DoesNotContain("MissionComplete", s.Do("show"));
			s.Do("tap NextButton");
			s.Do("wait 2.5");
			Assert.DoesNotContain("RewardGetLabel", s.Do("show"));
			Assert.Equal(0, ShootUpUserData.Instance.getBoxBronze() + ShootUpUserData.Instance.getBoxSilver() + ShootUpUserData.Instance.getBoxGold() + ShootUpUserData.Instance.getBoxDiamond());
		}
		// From level 21 to 50 the weights are 50, 30, 15 and 5 in a hundred: a roll of 99 wins the diamond box.
		using (Session s = AfterRun(10, "", 2, (u, c) => u.setLevel(30, true)))
		{
			s.Do("tap NextButton");
			UnityEngine.Random.seed = 12; // its first roll of 0-99 is 99
			// The seed is set after NextButton and before this wait, so the box roll made here is
			// its first.
			s.Do("wait 2.5");
			Assert.Equal(1, ShootUpUserData.Instance.getBoxDiamond());
		}
	}

	[Fact]
	public void TheDistanceGainsLevelsEachWithItsPopupAndTheFuelLimitRisesAtLevelFive()
	{
		// From level 4 with 100 points, 250 miles bring two level-ups and leave 10 points at level
		// 6; fuel limit and fuel then both read 4.
		using (Session s = AfterRun(250, "", 0, (u, c) => { u.setLevel(4, true); u.setExperiencePoint(100); }))
		{
			Assert.Contains("EXPGuage/Label = Lv 4", s.Do("show"));
			s.Do("tap NextButton");
			Assert.Equal("LEVEL 5;LEVEL 6;", Popups(s));
			Assert.Contains("EXPGuage/Label = Lv 6", s.Do("show"));
			ShootUpUserData u = ShootUpUserData.Instance;
			Assert.Equal((6, 10, 4, 4), (u.getLevel(), u.getExperiencePoint(), u.getFuelLimit(), u.getFuel()));
		}
	}

	[Fact]
	public void WhenNoCardOfTheLevelsRarityCanRiseTheRewardIsCoins()
	{
		using (Session s = AfterRun(100, "", 0, (u, c) =>
		{
			CardManager.GetInstanse().haveCards.Clear();
			// Leaves the user only, for each rarity-1 card type, that type's highest card id in
			// testcardlist; Max throws if a type has none there.
			foreach (CardManager.CardTypeData t in CardManager.cardTypeList.Where(t => t.rarity == 1))
				CardManager.GetInstanse().AddCard(CardManager.testcardlist.Where(d => d.cardType == t.cardType).Max(d => d.cardid));
		}))
		{
			s.Do("tap NextButton");
			s.Do("wait 2.5");
			s.Do("tap CloseButton");
			Assert.Contains("result_text/Label_Object = 200 COIN", s.Do("wait 0.5") + s.Do("show"));
			Assert.DoesNotContain("CardNode", s.Do("show"));
			Assert.Equal((200, 200), (ShootUpUserData.Instance.getCoin(), ShootUpUserData.Instance.getTotalCoin()));
		}
	}

	[Fact]
	public void AtTheTopLevelTheBarStopsFullWithoutAPopupAndReachingItHasOne()
	{
		using (Session s = AfterRun(250, "", 0, (u, c) => u.setLevel(99, true)))
		{
			s.Do("tap NextButton");
			Assert.Equal("", Popups(s));
			Assert.Equal(99, ShootUpUserData.Instance.getLevel());
		}
		// From 98 with 2000 points, 100 miles reach 99 with one popup and leave 60 points.
		using (Session s = AfterRun(100, "", 0, (u, c) => { u.setLevel(98, true); u.setExperiencePoint(2000); }))
		{
			s.Do("tap NextButton");
			Assert.Equal("LEVEL 99;", Popups(s));
			Assert.Contains("EXPGuage/Label = Lv 99", s.Do("show"));
			Assert.Equal((99, 60), (ShootUpUserData.Instance.getLevel(), ShootUpUserData.Instance.getExperiencePoint()));
		}
	}

	[Fact]
	public void TheFinishButtonGoesBackToTheMenu()
	{
		using (Session s = AfterRun(10, ""))
		{
			s.Do("tap NextButton");
			Popups(s);
			// Kept before leaving so the test can see it destroyed; Unity's == null is true for a
			// destroyed object.
			GameConfigObject run = GameConfigObject.Instance;
			Assert.Contains("== scene MenuScene", s.Do("tap FinishButton") + s.Do("wait 1.1"));
			Assert.True(run == null); // the menu makes a new one (ShootUpMainMenu.Awake)
		}
	}

	[Fact]
	public void TheShareButtonSendsTheResultToTheDevice()
	{
		using (Session s = AfterRun(150, "20:5x1"))
		{
			// The shared text carries the 150 miles and the 5 coins of the single 5 x 1 drop.
			Assert.Matches("startActivity: .*package=com.twitter.android.*extra.TEXT=150マイル到達！5コイン入手！", s.Do("tap ShareButton") + s.Do("wait 1.1"));
		}
	}
}
