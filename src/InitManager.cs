/*
 * Runs the startup sequence as a state machine that Update advances once per frame. It makes sure
 * an encrypted UUID is stored, then optionally fetches a display id and logs in or registers. For
 * each of four master data sets (card, weapon, user level, airframe) it reuses the cached file or
 * downloads it, then waits for the matching manager to load. Last, it restores or seeds user data.
 * Request callbacks report back only through the shared isUUIDCreateStates field, which the
 * waiting steps poll. A 20-second request timer and a no-network check both lead to a one-time
 * error message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 618
public class InitManager : MonoBehaviour
{

	/// <summary>
	/// The mode flags are read only when Update reaches the step that checks them, so they must be
	/// set before that step. When this one is false, CARDMASTAR_CHECK goes straight to FINISH,
	/// skipping all master data and user data steps.
	/// </summary>
	public bool MastarLoadMode = true;

	/// <summary>
	/// When true and no display id is stored yet, INIT asks /auth/getId/ for one before login;
	/// otherwise INIT goes straight to UUID_CHECK.
	/// </summary>
	public bool InitLoadMode;

	/// <summary>
	/// If both this and FirstLoginMode are false, UUID_CHECK sends no login request and moves
	/// directly to the master data steps.
	/// </summary>
	public bool UUIDLoadMode;

	/// <summary>
	/// In hand-over mode a preset LoginId and LoginName are kept for the login call. Login is sent
	/// even when FirstLoginMode is set. A failed login ends the run at FINISH. USERDATA_INIT
	/// downloads the user's data from the server instead of seeding local defaults.
	/// </summary>
	public bool UUIDHandOverMode;

	/// <summary>
	/// With hand-over mode off, this sends the first-registration request instead of a login.
	/// </summary>
	public bool FirstLoginMode;

	/// <summary>
	/// Only consulted outside hand-over mode: true runs InitUserCards before FINISH, false finishes
	/// without touching user data.
	/// </summary>
	public bool InitUserMode;

	/// <summary>
	/// Starts at INIT, the enum's zero value. getProgress reports it as a fraction.
	/// </summary>
	private InitManager.STEP step;

	/// <summary>
	/// Handshake between Update and the async callbacks. Each request step sets it to 0 (pending).
	/// The callback sets 1 on success or -1, 412 or 503 on failure. Waiting steps treat any nonzero
	/// value other than 1 as failure. Cache-hit paths set it to 1 directly, so the following
	/// DOWNLOADING step passes through as a success.
	/// </summary>
	public int isUUIDCreateStates;

	public bool isInited;

	/// <summary>
	/// Set by UUID_CREATEING on login failure and cleared on success. While true, every master
	/// CHECK step refuses to download and can only use a cached file, otherwise it goes to ERROR.
	/// </summary>
	public bool isLoginFailed;

	/// <summary>
	/// Set by OnloginCompleted when the server reports a higher version than the stored one. A true
	/// flag makes the CHECK step download even if a cached file exists. Reset does not clear these
	/// flags.
	/// </summary>
	public bool isNewVer_CardMaster;

	public bool isNewVer_WeaponMaster;

	public bool isNewVer_AirFrameMaster;

	public bool isNewVer_ExpMaster;

	/// <summary>
	/// True while a timed request is in flight. Update adds frame time to connectionCount while it
	/// is set. Callbacks clear it on success.
	/// </summary>
	public bool isConnection;

	public float connectionCount;

	/// <summary>
	/// Sent to /auth/login/. Outside hand-over mode, both this and LoginName are overwritten from
	/// stored user data each time UUID_CHECK runs.
	/// </summary>
	public string LoginId;

	public string LoginName;

	private void Start()
	{
	}

	public float getProgress()
	{
		// The count covers every enum name, including ERROR, USERINFO_* and NO_ACTION, so the
		// denominator is 23.
		int stepCount = Enum.GetNames(typeof(InitManager.STEP)).Length;
		// The step's ordinal divided by 23; for example CARDMASTAR_CHECK (4) gives 4/23 ≈ 0.17 and
		// FINISH (18) gives 18/23 ≈ 0.78.
		return (float)Convert.ToInt32(this.step) / (float)stepCount;
	}

	/// <summary>
	/// Rewinds the machine to INIT so the next Update starts the sequence again. Mode flags,
	/// isNewVer_* flags, LoginId/LoginName and the connection timer are left as they are.
	/// </summary>
	public void Reset()
	{
		this.isInited = false;
		this.isLoginFailed = false;
		this.step = InitManager.STEP.INIT;
		this.isUUIDCreateStates = 0;
	}

	public void ConnectionCountReset()
	{
		this.isConnection = false;
		this.connectionCount = 0f;
	}

	/// <summary>
	/// Each frame runs at most one step's body, then applies the request timeout. Steps that wait
	/// on a callback or a loading manager simply return until the condition they poll changes.
	/// </summary>
	private void Update()
	{
		switch (this.step)
		{
		case InitManager.STEP.INIT:
		default:
			// A stored encrypted UUID is created once and reused on later runs; only an empty or
			// missing value triggers a new one.
			if (string.IsNullOrEmpty(SingletonMonoBehaviour<ShootUpUserData>.Instance.getEncryptedUuid()))
			{
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setEncryptedUuid(this.getNewEncryptedUuid());
			}
			if (!this.InitLoadMode)
			{
				this.step = InitManager.STEP.UUID_CHECK;
			}
			else if (string.IsNullOrEmpty(SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id()))
			{
				// The timer starts before the request so a reply that never arrives ends in ERROR
				// after 20 seconds.
				this.isConnection = true;
				this.isUUIDCreateStates = 0;
				SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Get("/auth/getId/", ConnectionUtil.AddHeaders(), delegate(WWW www)
				{
					this.OnGetUniqueID(www);
				});
				// The callback can only change isUUIDCreateStates, so GETID polls it on later
				// frames.
				this.step = InitManager.STEP.GETID;
			}
			else
			{
				this.step = InitManager.STEP.UUID_CHECK;
			}
			break;
		case InitManager.STEP.GETID:
			// Failure (-1 or 503) returns to INIT, which sends /auth/getId/ again. OnGetUniqueID's
			// failure branch leaves isConnection set, so retries keep adding to the same timer
			// until it passes 20 seconds.
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
					this.step = InitManager.STEP.UUID_CHECK;
				}
				else
				{
					this.step = InitManager.STEP.INIT;
				}
			}
			break;
		case InitManager.STEP.UUID_CHECK:
			if (this.UUIDLoadMode || this.FirstLoginMode)
			{
				// First registration applies only outside hand-over mode; with hand-over on,
				// FirstLoginMode falls through to the login request.
				if (this.FirstLoginMode && !this.UUIDHandOverMode)
				{
					// Stamps the current time as a DateTime tick count before registering.
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setLastGamePlayTime_msec(DateTime.Now.Ticks);
					SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Post("/auth/first/", ConnectionUtil.API_FirstPram(), ConnectionUtil.AddHeaders(), delegate(WWW www)
					{
						this.OnFirstloginCompleted(www);
					});
					this.isUUIDCreateStates = 0;
					OmotePlugin.SendConversion(SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id());
					this.step = InitManager.STEP.UUID_CREATEING;
				}
				else
				{
					// Preset values survive only in hand-over mode; an empty preset is still
					// replaced by the stored display id or user name.
					if (string.IsNullOrEmpty(this.LoginId) || !this.UUIDHandOverMode)
					{
						this.LoginId = SingletonMonoBehaviour<ShootUpUserData>.Instance.getDisplay_id();
					}
					if (string.IsNullOrEmpty(this.LoginName) || !this.UUIDHandOverMode)
					{
						this.LoginName = SingletonMonoBehaviour<ShootUpUserData>.Instance.getUserName();
					}
					this.isConnection = true;
					SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Post("/auth/login/", ConnectionUtil.API_LoginPram(this.LoginId, this.LoginName, this.UUIDHandOverMode), ConnectionUtil.AddHeaders(), delegate(WWW www)
					{
						this.OnloginCompleted(www);
					});
					this.isUUIDCreateStates = 0;
					OmotePlugin.SendSession();
					this.step = InitManager.STEP.UUID_CREATEING;
				}
			}
			else
			{
				this.step = InitManager.STEP.CARDMASTAR_CHECK;
			}
			break;
		// Reached from both registration and login; the callback that was registered decides the
		// result.
		case InitManager.STEP.UUID_CREATEING:
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
					this.isLoginFailed = false;
					this.step = InitManager.STEP.CARDMASTAR_CHECK;
				}
				else
				{
					// Hand-over and first-login runs stop here with isInited true and
					// isLoginFailed true for the caller to inspect. Other runs continue to the
					// master data steps, where isLoginFailed limits them to cached files.
					this.isLoginFailed = true;
					if (this.UUIDHandOverMode || this.FirstLoginMode)
					{
						this.step = InitManager.STEP.FINISH;
					}
					else
					{
						this.step = InitManager.STEP.CARDMASTAR_CHECK;
					}
				}
			}
			break;
		// Only reached from USERDATA_INIT in hand-over mode, or again after a failed /user/index/
		// download, which is retried with no limit except the timer.
		case InitManager.STEP.USERINFO_CHECK:
			this.isConnection = true;
			SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Get("/user/index/", ConnectionUtil.AddHeaders(), delegate(WWW www)
			{
				this.PostCallBack_getUserInfo(www);
			});
			this.isUUIDCreateStates = 0;
			this.step = InitManager.STEP.USERINFO_DOWNLOADING;
			break;
		case InitManager.STEP.USERINFO_DOWNLOADING:
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
					// The callback left isUUIDCreateStates at 1, so USERDATA_INITING passes
					// straight to FINISH on the next frame.
					this.step = InitManager.STEP.USERDATA_INITING;
				}
				else
				{
					this.step = InitManager.STEP.USERINFO_CHECK;
				}
			}
			break;
		case InitManager.STEP.CARDMASTAR_CHECK:
			if (!this.MastarLoadMode)
			{
				this.step = InitManager.STEP.FINISH;
			}
			else if (!this.isNewVer_CardMaster && File.Exists(Application.persistentDataPath + "/cardMaster.json"))
			{
				this.isUUIDCreateStates = 1;
				this.step = InitManager.STEP.CARDMASTAR_DOWNLOADING;
			}
			else if (!this.isLoginFailed && Application.internetReachability != NetworkReachability.NotReachable)
			{
				// Unlike the auth requests, master downloads do not set isConnection here, so the
				// 20-second timer does not start for them.
				SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Get("/master/card/", ConnectionUtil.AddHeaders(), delegate(WWW www)
				{
					this.PostCallBack_getCardMaster(www);
				});
				this.isUUIDCreateStates = 0;
				this.step = InitManager.STEP.CARDMASTAR_DOWNLOADING;
			}
			else
			{
				this.step = InitManager.STEP.ERROR;
			}
			break;
		case InitManager.STEP.CARDMASTAR_DOWNLOADING:
			// Failure goes back to CARDMASTAR_CHECK, which downloads again; a 503 has already
			// loaded the maintenance scene in the callback.
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
					// The loader coroutine runs on this component; CARDMASTAR_OPEN then polls
					// CardManager's LoadingRate until it reaches 1.
					base.StartCoroutine(SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.LoadCardMasterData());
					this.step = InitManager.STEP.CARDMASTAR_OPEN;
				}
				else
				{
					this.step = InitManager.STEP.CARDMASTAR_CHECK;
				}
			}
			break;
		case InitManager.STEP.CARDMASTAR_OPEN:
			if (CardManager.GetInstanse().LoadingRate >= 1f)
			{
				this.step = InitManager.STEP.WEAPONMASTER_CHECK;
			}
			break;
		// Same cache-or-download pattern as the card master, using weaponMaster.json,
		// /master/weapon/ and isNewVer_WeaponMaster.
		case InitManager.STEP.WEAPONMASTER_CHECK:
			if (!this.isNewVer_WeaponMaster && File.Exists(Application.persistentDataPath + "/weaponMaster.json"))
			{
				this.isUUIDCreateStates = 1;
				this.step = InitManager.STEP.WEAPONMASTER_DOWNLOADING;
			}
			else if (!this.isLoginFailed && Application.internetReachability != NetworkReachability.NotReachable)
			{
				SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Get("/master/weapon/", ConnectionUtil.AddHeaders(), delegate(WWW www)
				{
					this.PostCallBack_getWeaponMaster(www);
				});
				this.isUUIDCreateStates = 0;
				this.step = InitManager.STEP.WEAPONMASTER_DOWNLOADING;
			}
			else
			{
				this.step = InitManager.STEP.ERROR;
			}
			break;
		case InitManager.STEP.WEAPONMASTER_DOWNLOADING:
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
					base.StartCoroutine(SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.LoadWeaponMasterData());
					this.step = InitManager.STEP.WEAPONMASTER_OPEN;
				}
				else
				{
					this.step = InitManager.STEP.WEAPONMASTER_CHECK;
				}
			}
			break;
		case InitManager.STEP.WEAPONMASTER_OPEN:
			// Weapon master loading is tracked through BulletExpManager's LoadingRate.
			if (BulletExpManager.GetInstanse().LoadingRate >= 1f)
			{
				this.step = InitManager.STEP.EXPMASTER_CHECK;
			}
			break;
		case InitManager.STEP.EXPMASTER_CHECK:
			// Same pattern for the user level table, stored as userExpMaster.json and fetched from
			// /master/userlevel/.
			if (!this.isNewVer_ExpMaster && File.Exists(Application.persistentDataPath + "/userExpMaster.json"))
			{
				this.isUUIDCreateStates = 1;
				this.step = InitManager.STEP.EXPMASTER_DOWNLOADING;
			}
			else if (!this.isLoginFailed && Application.internetReachability != NetworkReachability.NotReachable)
			{
				SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Get("/master/userlevel/", ConnectionUtil.AddHeaders(), delegate(WWW www)
				{
					this.PostCallBack_getUserExpMaster(www);
				});
				this.isUUIDCreateStates = 0;
				this.step = InitManager.STEP.EXPMASTER_DOWNLOADING;
			}
			else
			{
				this.step = InitManager.STEP.ERROR;
			}
			break;
		case InitManager.STEP.EXPMASTER_DOWNLOADING:
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
					base.StartCoroutine(SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.LoadUserExpMasterData());
					this.step = InitManager.STEP.EXPMASTER_OPEN;
				}
				else
				{
					this.step = InitManager.STEP.EXPMASTER_CHECK;
				}
			}
			break;
		case InitManager.STEP.EXPMASTER_OPEN:
			// Waits for UserExpManager's LoadingRate to reach 1.
			if (UserExpManager.GetInstance().LoadingRate >= 1f)
			{
				this.step = InitManager.STEP.AIRFRAMEMASTER_CHECK;
			}
			break;
		case InitManager.STEP.AIRFRAMEMASTER_CHECK:
			// Same pattern for airframes, stored as airFrameMaster.json and fetched from
			// /master/airframe/.
			if (!this.isNewVer_AirFrameMaster && File.Exists(Application.persistentDataPath + "/airFrameMaster.json"))
			{
				this.isUUIDCreateStates = 1;
				this.step = InitManager.STEP.AIRFRAMEMASTER_DOWNLOADING;
			}
			else if (!this.isLoginFailed && Application.internetReachability != NetworkReachability.NotReachable)
			{
				SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Get("/master/airframe/", ConnectionUtil.AddHeaders(), delegate(WWW www)
				{
					this.PostCallBack_getAirFrameMaster(www);
				});
				this.isUUIDCreateStates = 0;
				this.step = InitManager.STEP.AIRFRAMEMASTER_DOWNLOADING;
			}
			else
			{
				this.step = InitManager.STEP.ERROR;
			}
			break;
		case InitManager.STEP.AIRFRAMEMASTER_DOWNLOADING:
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
					base.StartCoroutine(SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.LoadAirFrameMasterData());
					this.step = InitManager.STEP.AIRFRAMEMASTER_OPEN;
				}
				else
				{
					this.step = InitManager.STEP.AIRFRAMEMASTER_CHECK;
				}
			}
			break;
		case InitManager.STEP.AIRFRAMEMASTER_OPEN:
			// Last master wait; PlaneManager must be fully loaded before user data steps that look
			// up planes.
			if (PlaneManager.GetInstance().LoadingRate >= 1f)
			{
				this.step = InitManager.STEP.USERDATA_INIT;
			}
			break;
		case InitManager.STEP.USERDATA_INIT:
			if (this.UUIDHandOverMode)
			{
				this.isUUIDCreateStates = 0;
				this.step = InitManager.STEP.USERINFO_CHECK;
			}
			else
			{
				// The reset comes before StartCoroutine because the coroutine runs synchronously
				// up to its first yield and may set the state to 1 inside that call; clearing it
				// afterwards would leave USERDATA_INITING waiting forever.
				this.isUUIDCreateStates = 0;
				if (this.InitUserMode)
				{
					base.StartCoroutine(this.InitUserCards());
					this.step = InitManager.STEP.USERDATA_INITING;
				}
				else
				{
					this.step = InitManager.STEP.FINISH;
				}
			}
			break;
		case InitManager.STEP.USERDATA_INITING:
			// Polls for the 1 written by InitUserCards or by PostCallBack_getUserInfo.
			if (this.isUUIDCreateStates != 0 && this.isUUIDCreateStates == 1)
			{
				this.step = InitManager.STEP.FINISH;
			}
			break;
		case InitManager.STEP.FINISH:
			// FINISH stays current and re-sets isInited every frame until Reset is called.
			this.isInited = true;
			break;
		case InitManager.STEP.ERROR:
			 {
				// The window is parented to this game object and shows a fixed message asking the
				// user to check the network and restart.
				MessageWindow messageWindow = MessageWindow.Instantiate(base.gameObject, "ネットワークエラーが発生しました\nネットワークの接続を確認しアプリを再起動してください", false);
				messageWindow.GetComponent<UIPanel>().depth = 102;
				if (messageWindow != null)
				{
					messageWindow.Open(true);
				}
				// Moving to NO_ACTION makes the window appear only once; the machine then stays
				// idle until Reset.
				this.step = InitManager.STEP.NO_ACTION;
				break;
			}
		case InitManager.STEP.NO_ACTION:
			break;
		}
		// The timeout applies in whatever step is current. For example, at 60 fps roughly 1200
		// frames with isConnection set push the count past 20 seconds and force ERROR.
		if (this.isConnection)
		{
			this.connectionCount += Time.deltaTime;
			if (this.connectionCount > 20f)
			{
				this.ConnectionCountReset();
				this.step = InitManager.STEP.ERROR;
			}
		}
		else if (!this.isConnection && this.connectionCount > 0f)
		{
			this.ConnectionCountReset();
		}
	}

	public string getNewEncryptedUuid()
	{
		// A fresh random GUID string passed through EncryptionUtil.Encryption; the plain value is
		// not kept.
		return EncryptionUtil.Encryption(this.getNewUuid());
	}

	public string getNewUuid()
	{
		return Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Callback for /auth/getId/. Any non-empty body counts as success, even without a display_id
	/// key, in which case nothing is stored.
	/// </summary>
	public void OnGetUniqueID(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("初回display_id取得 Ok!: " + www.text);
			Dictionary<string, object> response = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			if (response.ContainsKey("display_id"))
			{
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setDisplay_id((string)response["display_id"]);
				Debug.Log("初回display_id : " + (string)response["display_id"]);
			}
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			this.isUUIDCreateStates = -1;
			Debug.Log("初回display_id取得 Error: " + www.error);
			// Each response header value is searched for the substring "503"; a match loads the
			// maintenance scene and records 503 as the state.
			using (Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> header = enumerator.Current;
					Debug.Log(header.Key.ToString() + " -> " + header.Value.ToString());
					if (header.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// Callback for /auth/first/. On success it only logs nickname and display_id and stores the
	/// four master versions unconditionally, without setting the isNewVer_* flags. The CHECK steps
	/// therefore download only when the cached file is missing.
	/// </summary>
	public void OnFirstloginCompleted(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("初回登録 Ok!: " + www.text);
			// Unlike the other callbacks, the body is first converted with TextUtils.Unicode2UTF8
			// before JSON parsing.
			Dictionary<string, object> response = MiniJSON.Json.Deserialize(TextUtils.Unicode2UTF8(www.text)) as Dictionary<string, object>;
			if (response.ContainsKey("nickname"))
			{
				Debug.Log("nickname : " + (string)response["nickname"]);
			}
			if (response.ContainsKey("display_id"))
			{
				Debug.Log("display_id : " + (string)response["display_id"]);
			}
			if (response.ContainsKey("master_version"))
			{
				IDictionary masterVersion = (IDictionary)response["master_version"];
				// MiniJSON yields integers as long, so each value is cast to long first and then
				// narrowed to int for storage.
				long weaponMasterVersion = (long)masterVersion["weapon"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setWeaponMasterVersion((int)weaponMasterVersion);
				Debug.Log("weapon_master_version : " + weaponMasterVersion);
				long cardMasterVersion = (long)masterVersion["card"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setCardMasterVersion((int)cardMasterVersion);
				Debug.Log("card_master_version : " + cardMasterVersion);
				long airFrameMasterVersion = (long)masterVersion["airframe"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setAirFrameMasterVersion((int)airFrameMasterVersion);
				Debug.Log("airframe_master_version : " + airFrameMasterVersion);
				long expMasterVersion = (long)masterVersion["userlevel"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setExpMasterVersion((int)expMasterVersion);
				Debug.Log("userlevel_master_version : " + expMasterVersion);
			}
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			this.isUUIDCreateStates = -1;
			Debug.Log("初回登録 Error: " + www.error);
			using (Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> header = enumerator.Current;
					Debug.Log(header.Key.ToString() + " -> " + header.Value.ToString());
					if (header.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
					// Checked after the 503 test for the same header, so a header value containing
					// both substrings leaves 412; later headers can overwrite earlier results.
					if (header.Value.ToString().IndexOf("412") != -1)
					{
						this.isUUIDCreateStates = 412;
					}
				}
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// Callback for /auth/login/. The stored version of each master is raised only when the
	/// server's is higher. For example, a stored card version 3 against a server 5 stores 5 and
	/// sets isNewVer_CardMaster, so CARDMASTAR_CHECK fetches /master/card/ instead of reading the
	/// cache.
	/// </summary>
	public void OnloginCompleted(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("Login Ok!: " + www.text);
			Dictionary<string, object> response = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			if (response.ContainsKey("login"))
			{
				Debug.Log("login : " + (bool)response["login"]);
			}
			if (response.ContainsKey("display_id"))
			{
				Debug.Log("display_id : " + (string)response["display_id"]);
			}
			if (response.ContainsKey("master_version"))
			{
				IDictionary masterVersion = (IDictionary)response["master_version"];
				long weaponMasterVersion = (long)masterVersion["weapon"];
				Debug.Log("weapon_master_version : " + weaponMasterVersion);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getWeaponMasterVersion() < (int)weaponMasterVersion)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setWeaponMasterVersion((int)weaponMasterVersion);
					this.isNewVer_WeaponMaster = true;
				}
				long cardMasterVersion = (long)masterVersion["card"];
				Debug.Log("card_master_version : " + cardMasterVersion);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getCardMasterVersion() < (int)cardMasterVersion)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setCardMasterVersion((int)cardMasterVersion);
					this.isNewVer_CardMaster = true;
				}
				long airFrameMasterVersion = (long)masterVersion["airframe"];
				Debug.Log("airframe_master_version : " + airFrameMasterVersion);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getAirFrameMasterVersion() < (int)airFrameMasterVersion)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setAirFrameMasterVersion((int)airFrameMasterVersion);
					this.isNewVer_AirFrameMaster = true;
				}
				long expMasterVersion = (long)masterVersion["userlevel"];
				Debug.Log("userlevel_master_version : " + expMasterVersion);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getExpMasterVersion() < (int)expMasterVersion)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setExpMasterVersion((int)expMasterVersion);
					this.isNewVer_ExpMaster = true;
				}
			}
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			this.isUUIDCreateStates = -1;
			Debug.Log("Login Error: " + www.error);
			using (Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> header = enumerator.Current;
					Debug.Log(header.Key.ToString() + " -> " + header.Value.ToString());
					if (header.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
					if (header.Value.ToString().IndexOf("412") != -1)
					{
						this.isUUIDCreateStates = 412;
					}
				}
			}
			// The failure branch clears isConnection too, so the timer stops and UUID_CREATEING
			// handles the failure without a timeout.
			this.isConnection = false;
		}
		www.Dispose();
	}

	/// <summary>
	/// Callback for /user/index/ in hand-over mode. It copies the server's user profile, fuel,
	/// records, cards, decks, planes and box counts into ShootUpUserData and the managers, then
	/// saves held cards and planes.
	/// </summary>
	public void PostCallBack_getUserInfo(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("GetUserData Ok!: " + www.text);
			Dictionary<string, object> response = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			IDictionary user = (IDictionary)response["user"];
			if (user != null)
			{
				string nickname = (string)user["nickname"];
				Debug.Log("s_nickname = " + nickname);
				string displayId = (string)user["display_id"];
				Debug.Log("s_display_id = " + displayId);
				long level = (long)user["level"];
				Debug.Log("s_level = " + level);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setLevel((int)level, true);
				long exp = (long)user["exp"];
				Debug.Log("s_exp = " + exp);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setExperiencePoint((int)exp);
				long gold = (long)user["gold"];
				Debug.Log("s_gold = " + gold);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setCoin((int)gold, true);
				long airframe = (long)user["airframe"];
				Debug.Log("s_airframe = " + airframe);
				// The airframe is applied to user data and the game config only if PlaneManager
				// knows that id, which is why the airframe master must be loaded first.
				PlaneManager.PlaneData planeDateAtId = PlaneManager.Instance.getPlaneDateAtId((int)airframe);
				if (planeDateAtId != null)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setAirPlaneType((int)airframe);
					SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.airFrameId = (int)airframe;
				}
				long weapon = (long)user["weapon"];
				Debug.Log("s_weapon = " + weapon);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBulletLevel((int)weapon);
			}
			IDictionary hitpoint = (IDictionary)response["hitpoint"];
			if (hitpoint != null)
			{
				long fuelLimit = (long)hitpoint["hit_point_max"];
				Debug.Log("s_hit_point_max = " + fuelLimit);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuelLimit((int)fuelLimit);
				long fuel = (long)hitpoint["hit_point"];
				Debug.Log("s_hit_point = " + fuel);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuel((int)fuel, true);
				long lastRecoverTime = (long)hitpoint["last_recover_time"];
				Debug.Log("s_last_recover_time = " + lastRecoverTime);
				// The hitpoint block feeds the fuel values, and last_recover_time is stored as the
				// last play time.
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setLastGamePlayTime_msec(lastRecoverTime);
			}
			IDictionary record = (IDictionary)response["record"];
			if (record != null)
			{
				long goldRecord = (long)record["gold_record"];
				Debug.Log("s_gold_record = " + goldRecord);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setMaxCoin((int)goldRecord);
				long goldTotal = (long)record["gold_total"];
				Debug.Log("s_gold_total = " + goldTotal);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setTotalCoin((int)goldTotal);
				long mileRecord = (long)record["mile_record"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setMile_HiScore((int)mileRecord);
				Debug.Log("s_mile_record = " + mileRecord);
				long mileTotal = (long)record["mile_total"];
				Debug.Log("s_mile_total = " + mileTotal);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setMile_total((int)mileTotal);
			}
			// Cards are added without saving each time; SaveHaveCards below persists them once
			// after the loop.
			IList cards = (IList)response["card"];
			for (int i = 0; i < cards.Count; i++)
			{
				long cardId = (long)cards[i];
				Debug.Log("s_cards = " + cardId);
				CardManager.GetInstanse().AddCard((int)cardId, false);
			}
			SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveHaveCards();
			IList cardDecks = (IList)response["card_deck"];
			for (int j = 0; j < cardDecks.Count; j++)
			{
				IDictionary cardDeck = (IDictionary)cardDecks[j];
				long cardDeckId = (long)cardDeck["card_deck_id"];
				Debug.Log("s_card_deck_id = " + cardDeckId);
				long cardTypeId1 = (long)cardDeck["card_type_id1"];
				Debug.Log("s_card_type_id1 = " + cardTypeId1);
				long cardTypeId2 = (long)cardDeck["card_type_id2"];
				Debug.Log("s_card_type_id2 = " + cardTypeId2);
				long cardTypeId3 = (long)cardDeck["card_type_id3"];
				Debug.Log("s_card_type_id3 = " + cardTypeId3);
				long lastUseTime = (long)cardDeck["last_use_time"];
				Debug.Log("s_last_use_time = " + lastUseTime);
				int[] idArray = new int[]
				{
					(int)cardTypeId1,
					(int)cardTypeId2,
					(int)cardTypeId3
				};
				SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveDeck(j, idArray);
				// Deck index j maps to the per-deck setters: deck 0 sets Deck0's time and marks
				// deck 1 open, and so on up to index 2. Decks beyond the third are saved by
				// SaveDeck but get no time or open flag.
				switch (j)
				{
				case 0:
					SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck0(lastUseTime);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck1(1);
					break;
				case 1:
					SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck1(lastUseTime);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck2(1);
					break;
				case 2:
					SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck2(lastUseTime);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck3(1);
					break;
				}
			}
			IList airframes = (IList)response["airframe"];
			for (int k = 0; k < airframes.Count; k++)
			{
				long airframeId = (long)airframes[k];
				Debug.Log("s_airFrames = " + airframeId);
				PlaneManager.GetInstance().AddPlane((int)airframeId, false);
			}
			SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveHavePlanes();
			IDictionary treasurebox = (IDictionary)response["treasurebox"];
			if (treasurebox != null)
			{
				long boxBronze = (long)treasurebox["treasurebox1"];
				Debug.Log("s_treasurebox1 = " + boxBronze);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxBronze((int)boxBronze);
				long boxSilver = (long)treasurebox["treasurebox2"];
				Debug.Log("s_treasurebox2 = " + boxSilver);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxSilver((int)boxSilver);
				long boxGold = (long)treasurebox["treasurebox3"];
				Debug.Log("s_treasurebox3 = " + boxGold);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxGold((int)boxGold);
				long boxDiamond = (long)treasurebox["treasurebox4"];
				Debug.Log("s_treasurebox4 = " + boxDiamond);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxDiamond((int)boxDiamond);
			}
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			this.isUUIDCreateStates = -1;
			Debug.Log("Login Error: " + www.error);
			// Unlike most callbacks here, this checks the error text rather than the response
			// headers for "503".
			if (www.error.IndexOf("503") != -1)
			{
				Application.LoadLevel("MaintenanceScene");
				this.isUUIDCreateStates = 503;
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// Callback for /master/card/. The body is encrypted with EncryptionUtil's keys and written to
	/// the same persistentDataPath file that CARDMASTAR_CHECK tests for, which lets later runs skip
	/// the download.
	/// </summary>
	private void PostCallBack_getCardMaster(WWW www)
	{
		Debug.Log("PostCallBack_getCardMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www);
			string fileName = "cardMaster.json";
			string encrypted = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
			ShootUpAccessUtil.ToFile(path, encrypted);
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			this.isUUIDCreateStates = -1;
			// Like the user info callback, this looks for "503" in the error text rather than the
			// headers.
			if (www.error.IndexOf("503") != -1)
			{
				Application.LoadLevel("MaintenanceScene");
				this.isUUIDCreateStates = 503;
			}
		}
		www.Dispose();
	}

	
	/// <summary>
	/// Same store-to-file pattern as the card master, writing weaponMaster.json; 503 is detected
	/// from response headers.
	/// </summary>
	private void PostCallBack_getWeaponMaster(WWW www)
	{
		Debug.Log("PostCallBack_getWeaponMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www.text);
			string fileName = "weaponMaster.json";
			string encrypted = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
			ShootUpAccessUtil.ToFile(path, encrypted);
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			this.isUUIDCreateStates = -1;
			using (Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> header = enumerator.Current;
					Debug.Log(header.Key.ToString() + " -> " + header.Value.ToString());
					if (header.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// Writes userExpMaster.json, the file EXPMASTER_CHECK looks for.
	/// </summary>
	private void PostCallBack_getUserExpMaster(WWW www)
	{
		Debug.Log("PostCallBack_getUserExpMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www.text);
			string fileName = "userExpMaster.json";
			string encrypted = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
			ShootUpAccessUtil.ToFile(path, encrypted);
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			this.isUUIDCreateStates = -1;
			using (Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> header = enumerator.Current;
					Debug.Log(header.Key.ToString() + " -> " + header.Value.ToString());
					if (header.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// Writes airFrameMaster.json, the file AIRFRAMEMASTER_CHECK looks for.
	/// </summary>
	private void PostCallBack_getAirFrameMaster(WWW www)
	{
		Debug.Log("PostCallBack_getAirFrameMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www.text);
			string fileName = "airFrameMaster.json";
			string encrypted = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
			ShootUpAccessUtil.ToFile(path, encrypted);
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			this.isUUIDCreateStates = -1;
			using (Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> header = enumerator.Current;
					Debug.Log(header.Key.ToString() + " -> " + header.Value.ToString());
					if (header.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

	/// <summary>
	/// Seeds a new local player outside hand-over mode: three starter cards when none are held and
	/// plane 1 when no planes are saved. It signals completion by setting isUUIDCreateStates to 1.
	/// </summary>
	private IEnumerator InitUserCards()
	{
		SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadHaveCards();
		int count = CardManager.GetInstanse().haveCards.Count;
		Debug.Log("count = " + count);
		Debug.Log("CardManager.testcardlist.Count = " + CardManager.testcardlist.Count.ToString());
		if (!this.UUIDHandOverMode)
		{
			while (true)
			{
				// Waits until CardManager's card list has entries before adding cards, yielding
				// one frame per check.
				if (CardManager.testcardlist.Count > 0)
				{
					// The held-card count is read once before the wait, so starter cards are added
					// only if none were loaded at the start.
					if (count < 1)
					{
						CardManager.GetInstanse().AddCard(1010040, false);
						CardManager.GetInstanse().AddCard(1010350, false);
						CardManager.GetInstanse().AddCard(1010400, false);
					}
					SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveHaveCards();
					break;
				}
				yield return true;
			}
			if (SingletonMonoBehaviour<ShootUpUserData>.Instance.LoadHavePlanes().Length == 0)
			{
				PlaneManager.GetInstance().AddPlane(1, true);
			}
		}
		// Reached in both modes, so a hand-over run also completes USERDATA_INITING.
		this.isUUIDCreateStates = 1;
		yield break;
	}

	/// <summary>
	/// getProgress uses the ordinal order, so the USERINFO steps, which come after ERROR, report
	/// more progress than FINISH.
	/// </summary>
	public enum STEP
	{
		INIT,
		GETID,
		UUID_CHECK,
		UUID_CREATEING,
		CARDMASTAR_CHECK,
		CARDMASTAR_DOWNLOADING,
		CARDMASTAR_OPEN,
		WEAPONMASTER_CHECK,
		WEAPONMASTER_DOWNLOADING,
		WEAPONMASTER_OPEN,
		EXPMASTER_CHECK,
		EXPMASTER_DOWNLOADING,
		EXPMASTER_OPEN,
		AIRFRAMEMASTER_CHECK,
		AIRFRAMEMASTER_DOWNLOADING,
		AIRFRAMEMASTER_OPEN,
		USERDATA_INIT,
		USERDATA_INITING,
		FINISH,
		ERROR,
		USERINFO_CHECK,
		USERINFO_DOWNLOADING,
		NO_ACTION
	}
}
