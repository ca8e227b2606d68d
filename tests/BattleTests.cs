// The battle scene "hocofugu": runs started from the state the menu leaves, played by typed commands.
// The field's first rows are fixed: rows 0-7 empty, row 8 type 31 revealed, rows 10-19 mapdata's
// first ground pattern; the player starts at (3,4).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>A user registered through the title, then the state game_pr leaves (a mission drawn, the first cards set in the three slots, the plane's bullets) and hocofugu.</summary>
	static Session StartRun(int mission, int fullBullet = 30, int cards = 3)
	{
		Session s = Play.Start();
		Play.Register(s, "tester");
		Object.Instantiate(Resources.Load("Prefab/GameConfig"));
		s.Do("wait 0.1");
		GameConfigObject.Instance.missionData = MissionManager.returnMissionData(0)[mission];
		GameConfigObject.Instance.planeData.fullBullet = fullBullet;
		for (int i = 0; i < 3; i++) CardManager.GetInstanse().SetCard(i, i < cards ? CardManager.GetInstanse().haveCards[i] : null);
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
	public void ALightningBlockTurnsItsBeamAndEffectByAWholeTurnOverOneToSix()
	{
		using (Session s = StartRun(0))
		{
			GameObject.Find("(3,8)").GetComponent<Block>().SetBlockType(5);
			Random.seed = 14; // the draw that was 0, which gave a turn of 360 / 0
			Touch(s, "(3,8)");
			float[] turns = { 60, 72, 90, 120, 180, 360 };
			foreach (string name in new[] { "StraightExp(Clone)", "LightningEffect(Clone)" })
				Assert.Contains(Engine.All<Transform>().Single(t => t.name == name).eulerAngles.z, turns);
		}
	}

	[Fact]
	public void ABombBreaksItsNeighboursAndClearsItsMission()
	{
		using (Session s = StartRun(2))
		{
			Touch(s, "(3,8)", "(3,9)", "(3,10)", "(3,12)");
			foreach (string near in new[] { "(2,12)", "(4,12)", "(2,11)", "(4,11)" })
				Assert.Equal(BlockType.NORMAL, GameObject.Find(near).GetComponent<Block>().BlockType);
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
			// A target that no route reaches: the search ends once it has seen the open cells,
			// the empty rows below the field among them.
			ShootUpManager m = ShootUpManager.Instance;
			Assert.Equal(new Vector2(3, 24), player.playerPosition);
			player.StartMoveing(m.getBlockAbsPoint(m.GetPositionBlock(new Vector2(6, 27)).blockPosition));
			s.Do("wait 1");
			count = nodes.Count;
			s.Do("wait 1");
			Assert.Equal(count, nodes.Count);
			// A block two cells above, with an open cell between and one below the player: the walk
			// from the block stops at the player's cell, so the player shoots from where it stands.
			m.GetPositionBlock(new Vector2(3, 23)).SetBlockType(BlockType.NORMAL);
			Assert.Contains("♪ Sound/shootup_se7", Touch(s, m.GetPositionBlock(new Vector2(3, 26)).name));
			Assert.Equal(new Vector2(3, 24), player.playerPosition);
		}
	}

	[Fact]
	public void ARunWithAnEmptyCardSlotStartsWithTheOtherCards()
	{
		using (Session s = StartRun(0, cards: 2))
		{
			string shown = s.Do("show");
			Assert.Contains("Footer/card_left = AssetsBundle/card_icon/" + CardManager.GetInstanse().setCards[0].cardid, shown);
			Assert.Contains("Header/bullet = 31", shown);
			Touch(s, "(3,8)");
			Assert.Contains("Header/bullet = 30", s.Do("show"));
		}
	}

	[Fact]
	public void APowerUpTimedUpCanBeTakenAgainAndARushEndsWithTheLastOneRunning()
	{
		using (Session s = StartRun(0))
		{
			ShootUpManager m = ShootUpManager.Instance;
			ShootUpPlayer player = m.player.GetComponent<ShootUpPlayer>();
			m.setPowerUp(ShootUpManager.POWERUP_MAGNET_ID, true);
			player.timeUpPwerUpItem(ShootUpManager.POWERUP_MAGNET_ID);
			Assert.False(m.powerUpMagnet);
			m.setPowerUp(ShootUpManager.POWERUP_MAGNET_ID);
			Assert.True(m.powerUpMagnet);
			m.setPowerUp((int)UseItemType.JUMP_5, false, 40);
			s.Do("wait 1");
			m.setPowerUp((int)UseItemType.JUMP_10, false, 41);
			s.Do("wait 4.5");
			Assert.Equal(new[] { 41 }, player.isRashUp());
			Assert.True(m.powerUpRush);
			s.Do("wait 1");
			Assert.False(m.powerUpRush);
		}
	}

	[Fact]
	public void TheBlastPoolsGiveACellOneStarterAndOneNodeAtATime()
	{
		using (Session s = StartRun(0))
		{
			// A starter parked before one still waiting at a cell: a second one for that cell is refused.
			ExplodeStarterPooler starters = ExplodeStarterPooler.Instance;
			GameObject first = starters.New(new Vector2(1, 20));
			first.GetComponent<ExplosionStarter>().blockPositon = new Vector2(1, 20);
			starters.New(new Vector2(2, 20)).GetComponent<ExplosionStarter>().blockPositon = new Vector2(2, 20);
			starters.Delete(first);
			Assert.Null(starters.New(new Vector2(2, 20)));
			// A node is known by the cell it acts on, its origin plus its step, as setBomb asks for it.
			ExplosionNodePooler nodes = ExplosionNodePooler.Instance;
			ExplosionNode node = nodes.New(new Vector2(1, 21)).GetComponent<ExplosionNode>();
			node.position = new Vector2(1, 20);
			node.moveposition = new Vector2(0, 1);
			Assert.Null(nodes.New(new Vector2(1, 21)));
			Assert.NotNull(nodes.New(new Vector2(1, 20)));
		}
	}

	[Fact]
	public void ACardThatRaisesAGemRaisesItInTheFieldsGemSlotsToo()
	{
		using (Session s = StartRun(0))
		{
			MapDataManager map = MapDataManager.Instance;
			List<int> gems = new List<int> { 40, 41, 42, 43, 45 };
			// Table 501 fills its slots 901-905 (45, 25, 15, 10, 5) with the gems in that order.
			map.AddLotExtend(40, 100);
			map.AllLotExtend();
			Assert.InRange(Enumerable.Range(0, 400).Count(i => map.getLotNumber(501, gems) == 40), 215, 300);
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
