// The game's own ShootUpAccessUtil: server requests and loading the saved master files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Sends requests to the game server and fills the managers from the master files that
/// InitManager saved DES-encrypted under persistentDataPath.
/// </summary>
public class ShootUpAccessUtil : SingletonMonoBehaviour<ShootUpAccessUtil>
{

	// サーバーのURL (例 http://127.0.0.1:8080)。インスペクターで設定する
	public string serverUrl = string.Empty;

	public void Get(string apiPath, Dictionary<string, string> headers, Action<WWW> onDone)
	{
		base.StartCoroutine(this.GetRequest(apiPath, headers, onDone));
	}

	public void Post(string apiPath, WWWForm form, Dictionary<string, string> headers, Action<WWW> onDone)
	{
		base.StartCoroutine(this.PostRequest(apiPath, form, headers, onDone));
	}

	private IEnumerator GetRequest(string apiPath, Dictionary<string, string> headers, Action<WWW> onDone)
	{
		WWW www = new WWW(this.serverUrl + apiPath, null, headers);
		yield return www;
		onDone(www);
	}

	/// <summary>
	/// The form's own headers (its Content-Type) go along with the common ones.
	/// </summary>
	private IEnumerator PostRequest(string apiPath, WWWForm form, Dictionary<string, string> headers, Action<WWW> onDone)
	{
		Dictionary<string, string> postHeaders = form.headers;
		foreach (KeyValuePair<string, string> header in headers)
		{
			postHeaders[header.Key] = header.Value;
		}
		WWW www = new WWW(this.serverUrl + apiPath, form.data, postHeaders);
		yield return www;
		onDone(www);
	}

	public static void ToFile(string path, string contents)
	{
		File.WriteAllText(path, contents);
	}

	private static string ReadMasterFile(string fileName)
	{
		string path = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
		return EncryptionUtil.DesDecryption_String(File.ReadAllText(path), EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
	}

	/// <summary>
	/// The card master is a JSON array with one row per card level:
	/// {"card_id", "name", "text", "rarity", "effects":[{"effect", "value1", "value2"}]}.
	/// The card type is card_id / 10; each type's level 0 row also enters cardTypeList.
	/// </summary>
	public IEnumerator LoadCardMasterData()
	{
		CardManager manager = CardManager.GetInstanse();
		manager.LoadingRate = 0f;
		CardManager.testcardlist.Clear();
		CardManager.cardTypeList.Clear();
		IList rows = (IList)Json.Deserialize(ReadMasterFile("cardMaster.json"));
		foreach (IDictionary row in rows)
		{
			List<CardManager.CardEffect> effects = new List<CardManager.CardEffect>();
			foreach (IDictionary effect in (IList)row["effects"])
			{
				effects.Add(new CardManager.CardEffect((int)(long)effect["effect"], (int)(long)effect["value1"], (int)(long)effect["value2"]));
			}
			int cardId = (int)(long)row["card_id"];
			CardManager.CardData card = new CardManager.CardData(cardId, (string)row["name"], (string)row["text"], (int)(long)row["rarity"], cardId / 10, effects);
			CardManager.testcardlist.Add(card);
			if (card.getLevel() == 0)
			{
				CardManager.cardTypeList.Add(new CardManager.CardTypeData(card.cardType, card.rarity));
			}
		}
		// 10 marks finished, as in the other managers.
		manager.LoadingRate = 10f;
		yield break;
	}

	public IEnumerator LoadWeaponMasterData()
	{
		// BulletExpManager.InitJSON appends, so a second load would repeat every level.
		BulletExpManager.GetInstanse().bulletList.Clear();
		return BulletExpManager.GetInstanse().InitJSON(ReadMasterFile("weaponMaster.json"));
	}

	public IEnumerator LoadUserExpMasterData()
	{
		return UserExpManager.GetInstance().InitJSON(ReadMasterFile("userExpMaster.json"));
	}

	public IEnumerator LoadAirFrameMasterData()
	{
		return PlaneManager.GetInstance().InitJSON(ReadMasterFile("airFrameMaster.json"));
	}
}
