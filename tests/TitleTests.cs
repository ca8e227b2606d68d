/*
 * Checks the title scene through Sessions on fresh folders: registering on title_1 and its
 * refusals, restoring a user on a second device through title_2, starting into the menu, the
 * offline and maintenance paths, the back-key dialog and the ad test screen. LoaderOf picks the
 * InitManager whose game object bears a panel's name, to read its login flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// First throws if no InitManager has that name.
	/// </summary>
	static InitManager LoaderOf(string panel)
	{
		return Engine.All<InitManager>().First(i => i.gameObject.name == panel);
	}

	[Fact]
	public void ANewUserIsRegisteredWithTheMastersAndTheStartingCardsAndAirframe()
	{
		using (Session s = Play.Start())
		{
			Play.Register(s, "Alice");
			string id = ShootUpUserData.Instance.getDisplay_id();
			Assert.Matches("^[0-9]+$", id);
			Assert.Contains("title_3/userIDLabel = " + id, s.Do("show"));
			Assert.Contains("title_3/userNameLabel = Alice", s.Do("show"));
			Assert.True(CardManager.testcardlist.Count > 0);
			Assert.True(BulletExpManager.GetInstanse().LoadingRate >= 1 && UserExpManager.GetInstance().LoadingRate >= 1 && PlaneManager.GetInstance().LoadingRate >= 1);
			// A new user owns exactly these three cards.
			Assert.Equal(new[] { 1010040, 1010350, 1010400 }, CardManager.GetInstanse().haveCards.Select(c => c.cardid).OrderBy(c => c));
			Assert.True(PlaneManager.GetInstance().isHavePlane(1));
		}
	}

	[Fact]
	public void AnEmptyOrRefusedNicknameIsNotRegistered()
	{
		using (Session s = Play.Start())
		{
			s.Do("touch 1 1");
			s.Do("wait 2");
			s.Do("tap title_1/Submit");
			Assert.Contains("title_1/errorLabel = ※名前は1文字以上8文字以内です", s.Do("show"));
			// "<b>" passes the length check, but the login then fails with status 412 and the
			// character message.
			s.Do("type title_1/userNameInput <b>");
			s.Do("tap title_1/Submit");
			s.Do("wait 2");
			Assert.True(LoaderOf("title_1").isLoginFailed);
			Assert.Equal(412, LoaderOf("title_1").isUUIDCreateStates);
			Assert.Contains("title_1/errorLabel = ※使用できない文字が含まれています", s.Do("show"));
		}
	}

	[Fact]
	public void ASecondDeviceRestoresAKnownUserAndRefusesAnUnknownOne()
	{
		// Both sessions share this server folder but each gets its own device folder, so the
		// second starts as a new device.
		string server = Play.Folder();
		string id;
		using (Session s = Play.Start(server: server))
		{
			Play.Register(s, "Alice");
			id = ShootUpUserData.Instance.getDisplay_id();
			s.Do("tap title_3/Start");
			s.Do("wait 3");
			s.Do("tap btn_play");
			s.Do("wait 1");
			// The play button leads through btn_start to the scene hocofugu before the values are
			// saved.
			Assert.Contains("== scene hocofugu", s.Do("tap btn_start") + s.Do("wait 2"));
			// These values are set and sent to the server here, so the second device can restore
			// them.
			ShootUpUserData.Instance.setCoin(321, true);
			ShootUpUserData.Instance.setLevel(3, true);
			ShootUpUserData.Instance.setAirPlaneType(2);
			ShootUpUserData.Instance.ServerSaveUserInfo(true, false, false, true, false);
			ShootUpUserData.Instance.setFuelLimit(4);
			ShootUpUserData.Instance.setFuel(4, true);
			ShootUpUserData.Instance.ServerSaveHitPoint(true, true, false);
			ShootUpUserData.Instance.SaveDeck(0, new[] { 101004, 101035, 101040 });
			ShootUpUserData.Instance.ServerSaveDeck(0);
			s.Do("wait 1");
		}
		using (Session s = Play.Start(server: server))
		{
			s.Do("touch 1 1");
			s.Do("wait 2");
			s.Do("tap ToRestore");
			s.Do("wait 1");
			s.Do("type title_2/userNameInput Alice");
			// A wrong id, the real one with a 1 in front, is refused before the right one is
			// tried.
			s.Do("type title_2/userIDInput 1" + id);
			s.Do("tap title_2/Submit");
			s.Do("wait 2");
			Assert.Contains("title_2/errorLabel = ※IDか名前に誤りがあるか", s.Do("show"));
			s.Do("type title_2/userIDInput " + id);
			s.Do("tap title_2/Submit");
			s.Do("wait 2");
			Assert.Contains("title_3/userIDLabel = " + id, s.Do("show"));
			Assert.Equal(321, ShootUpUserData.Instance.getCoin());
			Assert.Equal(3, ShootUpUserData.Instance.getLevel());
			Assert.Equal(3, CardManager.GetInstanse().haveCards.Count);
			Assert.Equal(new[] { 1010040, 1010350, 1010400 }, ShootUpUserData.Instance.LoadDeck(0).Select(c => c.cardid));
			Assert.Equal(0, ShootUpUserData.Instance.getIsOpenDeck2());
			s.Do("tap title_3/Start");
			string menu = s.Do("wait 3") + s.Do("show");
			// Fuel was saved at 4 with a limit of 4; the menu shows 4 with no recovery time.
			Assert.Contains("header/fuel = 4", menu);
			Assert.DoesNotContain("fuelRecoverTime", menu);
			s.Do("tap btn_plane");
			// Airplane type 2, set before the save, comes back as the chosen plane's name.
			Assert.Contains("nowPlaneNameLabel = コインハンター", s.Do("wait 1") + s.Do("show"));
		}
	}

	[Fact]
	public void StartingLoadsTheMastersAndOpensTheMenu()
	{
		using (Session s = Play.Start())
		{
			Play.Register(s, "Alice");
			s.Do("tap title_3/Start");
			Assert.Contains("== scene MenuScene", s.Do("wait 3"));
		}
	}

	[Fact]
	public void OfflineWithoutSavedMastersTheInitSceneShowsTheNetworkError()
	{
		string device = Play.Folder();
		using (Session s = Play.Start(device))
			Play.Register(s, "Alice");
		// The first session left the masters as *Master.json files on the device; with them
		// deleted and the session offline, Start shows the network error.
		foreach (string master in System.IO.Directory.GetFiles(device, "*Master.json")) System.IO.File.Delete(master);
		using (Session s = Play.Start(device, offline: true))
		{
			s.Do("touch 1 1");
			s.Do("wait 2");
			s.Do("tap title_3/Start");
			s.Do("wait 2");
			Assert.Contains("ネットワークエラーが発生しました", s.Do("show"));
		}
	}

	[Fact]
	public void AServerInMaintenanceSendsTheTitleToTheMaintenanceScene()
	{
		using (Session s = Play.Start(maintenance: true))
		{
			s.Do("touch 1 1");
			Assert.Contains("== scene MaintenanceScene", s.Do("wait 2"));
		}
	}

	[Fact]
	public void TheBackKeyTogglesTheFinishDialogAndNoClosesIt()
	{
		using (Session s = Play.Start())
		{
			s.Do("touch 1 1");
			s.Do("wait 1");
			s.Do("key escape");
			Assert.Contains("FinishDialog/Label", s.Do("show"));
			s.Do("tap No_Btn");
			Assert.DoesNotContain("FinishDialog/Label", s.Do("show"));
		}
	}

	[Fact]
	public void OnTheAdTestScreenDeleteAdsRemovesTheSevenAdsThatShowAdShowed()
	{
		using (Session s = Play.Start(scene: "AdTestScene"))
		{
			// Each button's output is counted line by line: seven showAd calls, then seven
			// removals.
			Assert.Equal(7, s.Do("gui showAd").Split('\n').Count(l => l.Contains("plug-in: showAd(")));
			Assert.Equal(7, s.Do("gui delete ads").Split('\n').Count(l => l.Contains("plug-in: promise.remove()")));
		}
	}
}
