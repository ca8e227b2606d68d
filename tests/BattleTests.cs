// The battle scene "hocofugu": runs started from the state the menu leaves, played by typed commands.
// The field's first rows are fixed: rows 0-7 empty, row 8 type 31 revealed, rows 10-19 mapdata's
// first ground pattern; the player starts at (3,4).
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>A user registered through the title, then the state game_pr leaves (a mission drawn, three cards set, the plane's bullets) and hocofugu.</summary>
	static Session StartRun(int mission, int fullBullet = 30)
	{
		Session s = Play.Start();
		Play.Register(s, "tester");
		Object.Instantiate(Resources.Load("Prefab/GameConfig"));
		s.Do("wait 0.1");
		GameConfigObject.Instance.missionData = MissionManager.returnMissionData(0)[mission];
		GameConfigObject.Instance.planeData.fullBullet = fullBullet;
		for (int i = 0; i < 3; i++) CardManager.GetInstanse().SetCard(i, CardManager.GetInstanse().haveCards[i]);
		Application.LoadLevel("hocofugu");
		s.Do("wait 7");
		return s;
	}

	static string Touch(Session s, params string[] touches)
	{
		return string.Join("\n", touches.Select(t => s.Do("touch " + t) + s.Do("wait 1")));
	}

	[Fact]
	public void AShotBlockCountsForTheMissionAndItsGemIsPickedUp()
	{
		using (Session s = StartRun(0))
		{
			Touch(s, "(3,8)", "(3,9)", "(3,10)", "(2,10)");
			string shown = s.Do("show");
			Assert.Contains("Header/bullet = 27", shown);
			Assert.Contains("Header/mission_now = 2", shown);
			Assert.Contains("Header/distance = 4", shown);
			Assert.Equal(new[] { 40 }, Engine.All<DropItem>().Select(d => d.dropid));
			Assert.Contains("♪ Sound/shootup_se41", Touch(s, "(2,10)"));
			Assert.Empty(Engine.All<DropItem>());
		}
	}

	[Fact]
	public void ABombBreaksItsNeighboursAndClearsItsMission()
	{
		using (Session s = StartRun(2))
		{
			Touch(s, "(3,8)", "(3,9)", "(3,10)", "(3,12)");
			foreach (string near in new[] { "(2,12)", "(4,12)", "(2,11)", "(4,11)" })
				Assert.Equal(0, GameObject.Find(near).GetComponent<Block>().BlockType);
			string shown = s.Do("show");
			Assert.Contains("Header/bullet = 33", shown);
			Assert.Contains("mission_clear/label = mission_clear", shown);
			// Bombs up to the field's first scroll, then a double tap on a far block: the second
			// tap's route search replaces the first, and no search is left adding nodes.
			Touch(s, "(3,14)", "(3,15)", "(3,19)", "(3,20)", "(3,21)", "(3,22)", "(3,24)", "(3,25)");
			s.Do("wait 8");
			Assert.Equal(1, ShootUpManager.Instance.NowScrollCount);
			ShootUpPlayer player = ShootUpManager.Instance.player.GetComponent<ShootUpPlayer>();
			IList nodes = (IList)typeof(ShootUpPlayer).GetField("allBlockList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player);
			s.Do("touch (3,24)");
			s.Do("touch (3,24)");
			s.Do("wait 1");
			int count = nodes.Count;
			s.Do("wait 1");
			Assert.Equal(count, nodes.Count);
			Assert.False(player.isMove);
		}
	}

	[Fact]
	public void WithNoBulletsLeftOnlyABulletUpBlockIsStillShot()
	{
		using (Session s = StartRun(0, fullBullet: 3))
		{
			Touch(s, "(3,8)", "(3,9)", "(3,10)", "(4,10)");
			Assert.Equal(41, GameObject.Find("(4,10)").GetComponent<Block>().BlockType);
			Assert.Contains("Header/bullet = 0", s.Do("show"));
			Touch(s, "(2,11)");
			Assert.Contains("Header/bullet = 3", s.Do("show"));
		}
	}

	[Fact]
	public void CaughtWithBulletsLeftIsGameOverAndWithoutIsTheReturn()
	{
		using (Session s = StartRun(0))
		{
			string end = s.Do("wait 9");
			Assert.Contains("gameover/label = gameover", s.Do("show"));
			Assert.DoesNotContain("== scene GameResultScene", end);
			Assert.Contains("== scene GameResultScene", s.Do("wait 1"));
			Assert.False(GameConfigObject.Instance.isReturnComplete);
		}
		using (Session s = StartRun(0, fullBullet: 1))
		{
			Touch(s, "(3,8)");
			s.Do("wait 3");
			Assert.Contains("mission_complete/label = mission_complete", s.Do("show"));
			Assert.Contains("== scene GameResultScene", s.Do("wait 6"));
			Assert.True(GameConfigObject.Instance.isReturnComplete);
		}
	}

	[Fact]
	public void PauseStopsTheScrollTheBackKeyPausesAndGiveUpGoesToTheMenu()
	{
		using (Session s = StartRun(0))
		{
			Transform field = GameObject.Find("BlockNode").transform;
			s.Do("tap Pause");
			float y = field.position.y;
			s.Do("wait 2");
			Assert.Equal(y, field.position.y);
			Assert.Contains("PauseIcon/label = PAUSE", s.Do("show"));
			s.Do("tap Pause");
			s.Do("wait 1");
			Assert.True(field.position.y < y - 0.9f);
			Assert.DoesNotContain("PAUSE", s.Do("show"));
			s.Do("key escape");
			Assert.Contains("PauseIcon/label = PAUSE", s.Do("show"));
			GameConfigObject run = GameConfigObject.Instance;
			string fade = s.Do("tap GiveUp") + s.Do("wait 1.1");
			Assert.Contains("== scene MenuScene", fade);
			Assert.DoesNotContain("ERROR", fade.Substring(0, fade.IndexOf("== scene MenuScene")));
			Assert.True(run == null); // the menu makes a new one
			Assert.False(GameConfigObject.isPause);
			// A run left while its bullet flies: the next run of the same session still takes taps.
			s.Do("tap btn_play");
			s.Do("wait 1");
			s.Do("tap btn_start");
			s.Do("wait 9");
			s.Do("touch (3,8)");
			s.Do("wait 0.15");
			Assert.Single(Bullet.AliveBullets);
			Application.LoadLevel("hocofugu");
			s.Do("wait 7");
			Touch(s, "(3,8)");
			Assert.Contains("Header/bullet = 30", s.Do("show"));
		}
	}

	[Fact]
	public void SentToTheBackgroundARunPausesAndBackTheSessionIsSent()
	{
		using (Session s = StartRun(0))
		{
			s.Do("app pause");
			Assert.Contains("PauseIcon/label = PAUSE", s.Do("show"));
			Assert.Contains("SendSession() called.", s.Do("app resume"));
		}
	}
}
