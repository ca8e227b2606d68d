// The game's own ConnectionUtil: the headers and forms sent to the game server.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Headers and POST forms for the server API. The update forms use the field names that
/// /user/index/ answers with; the card and airframe lists go as one field holding a JSON array.
/// </summary>
public static class ConnectionUtil
{

	/// <summary>
	/// The server knows the device by its encrypted UUID.
	/// </summary>
	public static Dictionary<string, string> AddHeaders()
	{
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("X-Uuid", SingletonMonoBehaviour<ShootUpUserData>.Instance.getEncryptedUuid());
		return headers;
	}

	//初回登録
	public static WWWForm API_FirstPram()
	{
		WWWForm form = new WWWForm();
		form.AddField("nickname", SingletonMonoBehaviour<ShootUpUserData>.Instance.getUserName());
		form.AddField("display_id", SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id());
		return form;
	}

	/// <summary>
	/// With uuidHandOverMode the server checks that the id and name belong together and moves the
	/// user to this device.
	/// </summary>
	public static WWWForm API_LoginPram(string loginId, string loginName, bool uuidHandOverMode)
	{
		WWWForm form = new WWWForm();
		form.AddField("display_id", loginId);
		form.AddField("nickname", loginName);
		form.AddField("handover", uuidHandOverMode ? 1 : 0);
		return form;
	}

	public static WWWForm UPDATE_FORM_userInfo(bool level, bool exp, bool gold, bool airframe, bool weapon)
	{
		ShootUpUserData userData = SingletonMonoBehaviour<ShootUpUserData>.Instance;
		WWWForm form = new WWWForm();
		if (level)
		{
			form.AddField("level", userData.getLevel());
		}
		if (exp)
		{
			form.AddField("exp", userData.getExperiencePoint());
		}
		if (gold)
		{
			form.AddField("gold", userData.getCoin());
		}
		if (airframe)
		{
			form.AddField("airframe", userData.getAirPlaneType());
		}
		if (weapon)
		{
			form.AddField("weapon", userData.getBulletLevel());
		}
		return form;
	}

	//燃料
	public static WWWForm UPDATE_FORM_LaunchCount(bool hit_point_max, bool hit_point, bool last_recover_time)
	{
		ShootUpUserData userData = SingletonMonoBehaviour<ShootUpUserData>.Instance;
		WWWForm form = new WWWForm();
		if (hit_point_max)
		{
			form.AddField("hit_point_max", userData.getFuelLimit());
		}
		if (hit_point)
		{
			form.AddField("hit_point", userData.getFuel());
		}
		if (last_recover_time)
		{
			// Ticks do not fit in an int, so they go as text.
			form.AddField("last_recover_time", userData.getLastGamePlayTime_msec().ToString());
		}
		return form;
	}

	public static WWWForm UPDATE_FORM_cardInfo()
	{
		List<int> cardIds = new List<int>();
		foreach (CardManager.CardData card in CardManager.GetInstanse().haveCards)
		{
			cardIds.Add(card.cardid);
		}
		WWWForm form = new WWWForm();
		form.AddField("cards", Json.Serialize(cardIds));
		return form;
	}

	public static WWWForm UPDATE_FORM_planeInfo()
	{
		List<int> planeIds = new List<int>();
		foreach (PlaneManager.PlaneData plane in PlaneManager.GetInstance().haveAirFrameList)
		{
			planeIds.Add(plane.airFrameId);
		}
		WWWForm form = new WWWForm();
		form.AddField("airframes", Json.Serialize(planeIds));
		return form;
	}

	public static WWWForm UPDATE_FORM_treasureboxInfo()
	{
		ShootUpUserData userData = SingletonMonoBehaviour<ShootUpUserData>.Instance;
		WWWForm form = new WWWForm();
		form.AddField("treasurebox1", userData.getBoxBronze());
		form.AddField("treasurebox2", userData.getBoxSilver());
		form.AddField("treasurebox3", userData.getBoxGold());
		form.AddField("treasurebox4", userData.getBoxDiamond());
		return form;
	}

	/// <summary>
	/// The deck's card types as ShootUpUserData.SaveDeck keeps them in PlayerPrefs ("deck-" + id);
	/// an empty slot goes as 0.
	/// </summary>
	public static WWWForm UPDATE_FORM_deckInfo(int id)
	{
		ShootUpUserData userData = SingletonMonoBehaviour<ShootUpUserData>.Instance;
		IDictionary deck = (IDictionary)Json.Deserialize(PlayerPrefs.GetString("deck-" + id.ToString(), "{\"ids\":[]}"));
		IList ids = (IList)deck["ids"];
		WWWForm form = new WWWForm();
		form.AddField("card_deck_id", id);
		for (int i = 0; i < 3; i++)
		{
			int cardType = 0;
			if (ids != null && i < ids.Count)
			{
				cardType = int.Parse((string)ids[i]);
			}
			form.AddField("card_type_id" + (i + 1).ToString(), cardType);
		}
		long lastUseTime = 0;
		switch (id)
		{
		case 0:
			lastUseTime = userData.GetLastUseTime_Deck0();
			break;
		case 1:
			lastUseTime = userData.GetLastUseTime_Deck1();
			break;
		case 2:
			lastUseTime = userData.GetLastUseTime_Deck2();
			break;
		}
		form.AddField("last_use_time", lastUseTime.ToString());
		return form;
	}

	//スコア記録
	public static WWWForm UPDATE_FORM_ScoreChange()
	{
		ShootUpUserData userData = SingletonMonoBehaviour<ShootUpUserData>.Instance;
		WWWForm form = new WWWForm();
		form.AddField("gold_record", userData.getMaxCoin());
		form.AddField("gold_total", userData.getTotalCoin());
		form.AddField("mile_record", userData.getMile_HiScore());
		form.AddField("mile_total", userData.getMile_total());
		return form;
	}
}
