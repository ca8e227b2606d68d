// GameResultScene, where a run ends: the coins and records of the run, the mission's treasure box, the
// distance as experience with a popup for each level gained, the share button and the way back to the menu.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>GameResult with the result panel (panels[0]), the level-up and item-get popups it copies
	/// (panels[1], panels[2]) under UI Root/Panels, the detail panel, the game-over shutter and SNSShare.</summary>
	static partial void Result()
	{
		Make.MainCamera();
		GameObject panels = Make.Obj("Panels", Make.Obj("UI Root"));
		GameObject result = Make.Obj("result", panels);
		GameObject detail = Make.Obj("detail", panels, false);
		GameObject mission = Make.Obj("MissionInfo", result);
		GameObject reward = Make.Obj("RewardInfo", result, false);
		GameObject gauge = Make.Obj("EXPGuage", result);
		Make.Label(gauge, "Label");
		GameResult r = Make.Obj("GameResult").Add<GameResult>(g =>
		{
			g.panels = new[] { result, LevelUpPanel(panels), ItemGetPanel(panels) };
			g.resultDetailPanel = detail;
			g.EXPGuage = gauge;
			g.EXPProgress = gauge.Add<UISlider>();
			g.nowPlane = Make.Obj("nowPlane", result).Add<UITexture>();
			g.finishButton = Make.Obj("FinishButton", result);
			g.gameOverPanel = Make.Obj("gameover").Add<GameOverPanel>();
			g.TwitterSystem = Make.Obj("TwitterSystem").Add<SNSShare>();
			g.MissionInfo = mission;
			g.MissionBoxTexture = Make.Obj("MissionBoxTexture", mission).Add<UITexture>();
			g.MissionComplete = Make.Label(mission, "MissionComplete", "MISSION COMPLETE").gameObject;
			g.MissionComplete.SetActive(false);
			g.RewardInfo = reward;
			g.RewardBoxTexture = Make.Obj("RewardBoxTexture", reward).Add<UITexture>();
			g.RewardBoxTexture.gameObject.Add<TweenScale>(t => t.enabled = false);
			g.RewardGetLabel = Make.Label(reward, "RewardGetLabel", "GET!").gameObject;
			g.RewardGetLabel.SetActive(false);
			Labels(g, result, "getCoinLabel", "MileCountLabel", "MileTotalCountLabel", "CoinMaxCountLabel");
			Labels(g, mission, "MissionBreakCount", "MissionCount");
			Labels(g, detail, "totalGoldLabel_coin", "silverStarLabel_count", "silverStarLabel_coin", "goldStarLabel_count", "goldStarLabel_coin",
				"emeraldLabel_count", "emeraldLabel_coin", "rubyLabel_count", "rubyLabel_coin", "cosmicCrystalLabel_count", "cosmicCrystalLabel_coin");
		});
		ResultButton(result, "NextButton", "StartEXPUp", "deActive");
		ResultButton(r.finishButton, null, "BackMenu");
		Make.Button(result, "DetailButton", r, "ResultDetailPanelOpen");
		Make.Button(result, "ShareButton", r, "PostTweet");
	}

	/// <summary>The popup for a level gained: GameResult writes "LEVEL n" into PanelContainer/result_text/Label_level.</summary>
	static GameObject LevelUpPanel(GameObject parent)
	{
		GameObject panel = Make.Obj("levelup", parent);
		GameObject text = Make.Obj("result_text", Make.Obj("PanelContainer", panel));
		UILabel level = Make.Label(text, "Label_level");
		text.Add<levelLabel>(l => l.levelNumLabel = level.gameObject);
		ResultButton(panel, "CloseButton", "NextEvent");
		return panel;
	}

	/// <summary>The popup for the level's reward: the card drawn (CardNode), or the coin given instead.</summary>
	static GameObject ItemGetPanel(GameObject parent)
	{
		GameObject panel = Make.Obj("itemget", parent);
		GameObject text = Make.Obj("result_text", panel);
		Make.Label(text, "Label_Effect");
		Make.Label(text, "Label_Object");
		GameObject card = Make.Obj("CardNode", panel);
		card.Add<UITexture>();
		card.Add<ItemCard>();
		Make.Obj("coin", panel);
		ResultButton(panel, "CloseButton", "NextEvent");
		return panel;
	}

	/// <summary>A button whose click calls these GameResultBtn methods in turn (on parent itself when name is null).</summary>
	static void ResultButton(GameObject parent, string name, params string[] methods)
	{
		GameObject b = name == null ? parent : Make.Obj(name, parent);
		GameResultBtn target = b.Add<GameResultBtn>();
		b.Add<UIButton>(u => { foreach (string m in methods) u.onClick.Add(new EventDelegate(target, m)); });
	}

	/// <summary>Gives each named UILabel field of c a label of that name under parent.</summary>
	static void Labels(Component c, GameObject parent, params string[] fields)
	{
		foreach (string f in fields) Set(c, f, Make.Label(parent, f));
	}
}
