/*
 * Checks what the user data keeps on the device: values set offline come back after a restart from
 * PlayerPrefs.json, where neither the name nor the coin appears as plain text, and a card level-up
 * replaces the owned card and reloads from what was saved.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class UserDataTests
{
	[Fact]
	public void SavedUserDataComesBackEncryptedAfterARestart()
	{
		string device = Play.Folder();
		using (Session s = Play.Start(device, offline: true))
		{
			Engine.Build(Make.UserDataObject);
			ShootUpUserData.Instance.setUserName("Alice");
			ShootUpUserData.Instance.setCoin(1234, true);
			ShootUpUserData.Instance.setBoxBronze(2);
			// With no network the server copy fails, and its answer has no status to report.
			string sent = s.Do("wait 0.1");
			Assert.Contains("upDateError(): ", sent);
			Assert.DoesNotContain("ERROR", sent);
		}
		string saved = File.ReadAllText(Path.Combine(device, "PlayerPrefs.json"));
		Assert.DoesNotContain("Alice", saved);
		Assert.DoesNotContain("1234", saved);
		using (Play.Start(device, offline: true))
		{
			Engine.Build(Make.UserDataObject);
			Assert.Equal("Alice", ShootUpUserData.Instance.getUserName());
			Assert.Equal(1234, ShootUpUserData.Instance.getCoin());
			Assert.Equal(2, ShootUpUserData.Instance.getBoxBronze());
		}
	}

	[Fact]
	public void ACardLevelsUpByReplacingItsOwnedLevelAndStaysSaved()
	{
		string device = Play.Folder();
		using (Play.Start(device, offline: true))
		{
			Engine.Build(Make.UserDataObject);
			foreach (int id in new[] { 1010040, 1010041 })
				CardManager.testcardlist.Add(new CardManager.CardData(id, "card", "", 1, id / 10, new List<CardManager.CardEffect>()));
			CardManager cards = CardManager.GetInstanse();
			Assert.Equal(1010040, cards.AddCard(1010040, true));
			cards.disCardId(1010040);
			Assert.Equal(1010041, cards.AddCard(1010041, true));
			// 1010042 is not in testcardlist, and the owned list still holds only 1010041.
			cards.AddCard(1010042, true);
			Assert.Equal(new[] { 1010041 }, cards.haveCards.ConvertAll(c => c.cardid));
			cards.haveCards.Clear();
			// Clearing first means the list can only come back from what was saved.
			ShootUpUserData.Instance.LoadHaveCards();
			Assert.Equal(new[] { 1010041 }, cards.haveCards.ConvertAll(c => c.cardid));
		}
	}
}
