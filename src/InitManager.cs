using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#pragma warning disable 618
public class InitManager : MonoBehaviour
{

	public bool MastarLoadMode = true;

	public bool InitLoadMode;

	public bool UUIDLoadMode;

	public bool UUIDHandOverMode;

	public bool FirstLoginMode;

	public bool InitUserMode;

	private InitManager.STEP step;

	public int isUUIDCreateStates;

	public bool isInited;

	public bool isLoginFailed;

	public bool isNewVer_CardMaster;

	public bool isNewVer_WeaponMaster;

	public bool isNewVer_AirFrameMaster;

	public bool isNewVer_ExpMaster;

	public bool isConnection;

	public float connectionCount;

	public string LoginId;

	public string LoginName;

	private void Start()
	{
	}

	public float getProgress()
	{
		int num = Enum.GetNames(typeof(InitManager.STEP)).Length;
		return (float)Convert.ToInt32(this.step) / (float)num;
	}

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

	private void Update()
	{
		switch (this.step)
		{
		case InitManager.STEP.INIT:
		default:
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
				this.isConnection = true;
				this.isUUIDCreateStates = 0;
				SingletonMonoBehaviour<ShootUpAccessUtil>.Instance.Get("/auth/getId/", ConnectionUtil.AddHeaders(), delegate(WWW www)
				{
					this.OnGetUniqueID(www);
				});
				this.step = InitManager.STEP.GETID;
			}
			else
			{
				this.step = InitManager.STEP.UUID_CHECK;
			}
			break;
		case InitManager.STEP.GETID:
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
				if (this.FirstLoginMode && !this.UUIDHandOverMode)
				{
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
			if (this.isUUIDCreateStates != 0)
			{
				if (this.isUUIDCreateStates == 1)
				{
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
			if (BulletExpManager.GetInstanse().LoadingRate >= 1f)
			{
				this.step = InitManager.STEP.EXPMASTER_CHECK;
			}
			break;
		case InitManager.STEP.EXPMASTER_CHECK:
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
			if (UserExpManager.GetInstance().LoadingRate >= 1f)
			{
				this.step = InitManager.STEP.AIRFRAMEMASTER_CHECK;
			}
			break;
		case InitManager.STEP.AIRFRAMEMASTER_CHECK:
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
			if (this.isUUIDCreateStates != 0 && this.isUUIDCreateStates == 1)
			{
				this.step = InitManager.STEP.FINISH;
			}
			break;
		case InitManager.STEP.FINISH:
			this.isInited = true;
			break;
		case InitManager.STEP.ERROR:
			 {
				GameObject gameObject = base.gameObject;
				string mes = "ネットワークエラーが発生しました\nネットワークの接続を確認しアプリを再起動してください";
				MessageWindow messageWindow = MessageWindow.Instantiate(gameObject, mes, false);
				messageWindow.GetComponent<UIPanel>().depth = 102;
				if (messageWindow != null)
				{
					messageWindow.Open(true);
				}
				this.step = InitManager.STEP.NO_ACTION;
				break;
			}
		case InitManager.STEP.NO_ACTION:
			break;
		}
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
		return EncryptionUtil.Encryption(this.getNewUuid());
	}

	public string getNewUuid()
	{
		Guid guid = Guid.NewGuid();
		return guid.ToString();
	}

	public void OnGetUniqueID(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("初回display_id取得 Ok!: " + www.text);
			Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			if (dictionary.ContainsKey("display_id"))
			{
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setDisplay_id((string)dictionary["display_id"]);
				Debug.Log("初回display_id : " + (string)dictionary["display_id"]);
			}
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			this.isUUIDCreateStates = -1;
			Debug.Log("初回display_id取得 Error: " + www.error);
			using (Dictionary<string, string>.Enumerator enumerator = www.responseHeaders.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, string> keyValuePair = enumerator.Current;
					Debug.Log(keyValuePair.Key.ToString() + " -> " + keyValuePair.Value.ToString());
					if (keyValuePair.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

	public void OnFirstloginCompleted(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("初回登録 Ok!: " + www.text);
			string str = TextUtils.Unicode2UTF8(www.text);
			Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
			if (dictionary.ContainsKey("nickname"))
			{
				Debug.Log("nickname : " + (string)dictionary["nickname"]);
			}
			if (dictionary.ContainsKey("display_id"))
			{
				Debug.Log("display_id : " + (string)dictionary["display_id"]);
			}
			if (dictionary.ContainsKey("master_version"))
			{
				IDictionary dictionary2 = (IDictionary)dictionary["master_version"];
				long num = (long)dictionary2["weapon"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setWeaponMasterVersion((int)num);
				Debug.Log("weapon_master_version : " + num);
				long num2 = (long)dictionary2["card"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setCardMasterVersion((int)num2);
				Debug.Log("card_master_version : " + num2);
				long num3 = (long)dictionary2["airframe"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setAirFrameMasterVersion((int)num3);
				Debug.Log("airframe_master_version : " + num3);
				long num4 = (long)dictionary2["userlevel"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setExpMasterVersion((int)num4);
				Debug.Log("userlevel_master_version : " + num4);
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
					KeyValuePair<string, string> keyValuePair = enumerator.Current;
					Debug.Log(keyValuePair.Key.ToString() + " -> " + keyValuePair.Value.ToString());
					if (keyValuePair.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
					if (keyValuePair.Value.ToString().IndexOf("412") != -1)
					{
						this.isUUIDCreateStates = 412;
					}
				}
			}
		}
		www.Dispose();
	}

	public void OnloginCompleted(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("Login Ok!: " + www.text);
			Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			if (dictionary.ContainsKey("login"))
			{
				Debug.Log("login : " + (bool)dictionary["login"]);
			}
			if (dictionary.ContainsKey("display_id"))
			{
				Debug.Log("display_id : " + (string)dictionary["display_id"]);
			}
			if (dictionary.ContainsKey("master_version"))
			{
				IDictionary dictionary2 = (IDictionary)dictionary["master_version"];
				long num = (long)dictionary2["weapon"];
				Debug.Log("weapon_master_version : " + num);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getWeaponMasterVersion() < (int)num)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setWeaponMasterVersion((int)num);
					this.isNewVer_WeaponMaster = true;
				}
				long num2 = (long)dictionary2["card"];
				Debug.Log("card_master_version : " + num2);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getCardMasterVersion() < (int)num2)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setCardMasterVersion((int)num2);
					this.isNewVer_CardMaster = true;
				}
				long num3 = (long)dictionary2["airframe"];
				Debug.Log("airframe_master_version : " + num3);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getAirFrameMasterVersion() < (int)num3)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setAirFrameMasterVersion((int)num3);
					this.isNewVer_AirFrameMaster = true;
				}
				long num4 = (long)dictionary2["userlevel"];
				Debug.Log("userlevel_master_version : " + num4);
				if (SingletonMonoBehaviour<ShootUpUserData>.Instance.getExpMasterVersion() < (int)num4)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setExpMasterVersion((int)num4);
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
					KeyValuePair<string, string> keyValuePair = enumerator.Current;
					Debug.Log(keyValuePair.Key.ToString() + " -> " + keyValuePair.Value.ToString());
					if (keyValuePair.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
					if (keyValuePair.Value.ToString().IndexOf("412") != -1)
					{
						this.isUUIDCreateStates = 412;
					}
				}
			}
			this.isConnection = false;
		}
		www.Dispose();
	}

	public void PostCallBack_getUserInfo(WWW www)
	{
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("GetUserData Ok!: " + www.text);
			Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			IDictionary dictionary2 = (IDictionary)dictionary["user"];
			if (dictionary2 != null)
			{
				string str = (string)dictionary2["nickname"];
				Debug.Log("s_nickname = " + str);
				string str2 = (string)dictionary2["display_id"];
				Debug.Log("s_display_id = " + str2);
				long num = (long)dictionary2["level"];
				Debug.Log("s_level = " + num);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setLevel((int)num, true);
				long num2 = (long)dictionary2["exp"];
				Debug.Log("s_exp = " + num2);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setExperiencePoint((int)num2);
				long num3 = (long)dictionary2["gold"];
				Debug.Log("s_gold = " + num3);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setCoin((int)num3, true);
				long num4 = (long)dictionary2["airframe"];
				Debug.Log("s_airframe = " + num4);
				PlaneManager.PlaneData planeDateAtId = PlaneManager.Instance.getPlaneDateAtId((int)num4);
				if (planeDateAtId != null)
				{
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setAirPlaneType((int)num4);
					SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.airFrameId = (int)num4;
				}
				long num5 = (long)dictionary2["weapon"];
				Debug.Log("s_weapon = " + num5);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBulletLevel((int)num5);
			}
			IDictionary dictionary3 = (IDictionary)dictionary["hitpoint"];
			if (dictionary3 != null)
			{
				long num7 = (long)dictionary3["hit_point_max"];
				Debug.Log("s_hit_point_max = " + num7);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuelLimit((int)num7);
				long num6 = (long)dictionary3["hit_point"];
				Debug.Log("s_hit_point = " + num6);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuel((int)num6, true);
				long num8 = (long)dictionary3["last_recover_time"];
				Debug.Log("s_last_recover_time = " + num8);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setLastGamePlayTime_msec(num8);
			}
			IDictionary dictionary4 = (IDictionary)dictionary["record"];
			if (dictionary4 != null)
			{
				long num9 = (long)dictionary4["gold_record"];
				Debug.Log("s_gold_record = " + num9);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setMaxCoin((int)num9);
				long num10 = (long)dictionary4["gold_total"];
				Debug.Log("s_gold_total = " + num10);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setTotalCoin((int)num10);
				long num11 = (long)dictionary4["mile_record"];
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setMile_HiScore((int)num11);
				Debug.Log("s_mile_record = " + num11);
				long num12 = (long)dictionary4["mile_total"];
				Debug.Log("s_mile_total = " + num12);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setMile_total((int)num12);
			}
			IList list = (IList)dictionary["card"];
			for (int i = 0; i < list.Count; i++)
			{
				long num13 = (long)list[i];
				Debug.Log("s_cards = " + num13);
				CardManager.GetInstanse().AddCard((int)num13, false);
			}
			SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveHaveCards();
			IList list2 = (IList)dictionary["card_deck"];
			for (int j = 0; j < list2.Count; j++)
			{
				IDictionary dictionary5 = (IDictionary)list2[j];
				long num14 = (long)dictionary5["card_deck_id"];
				Debug.Log("s_card_deck_id = " + num14);
				long num15 = (long)dictionary5["card_type_id1"];
				Debug.Log("s_card_type_id1 = " + num15);
				long num16 = (long)dictionary5["card_type_id2"];
				Debug.Log("s_card_type_id2 = " + num16);
				long num17 = (long)dictionary5["card_type_id3"];
				Debug.Log("s_card_type_id3 = " + num17);
				long num18 = (long)dictionary5["last_use_time"];
				Debug.Log("s_last_use_time = " + num18);
				int[] idArray = new int[]
				{
					(int)num15,
					(int)num16,
					(int)num17
				};
				SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveDeck(j, idArray);
				switch (j)
				{
				case 0:
					SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck0(num18);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck1(1);
					break;
				case 1:
					SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck1(num18);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck2(1);
					break;
				case 2:
					SingletonMonoBehaviour<ShootUpUserData>.Instance.SetLastUseTime_Deck2(num18);
					SingletonMonoBehaviour<ShootUpUserData>.Instance.setIsOpenDeck3(1);
					break;
				}
			}
			IList list3 = (IList)dictionary["airframe"];
			for (int k = 0; k < list3.Count; k++)
			{
				long num19 = (long)list3[k];
				Debug.Log("s_airFrames = " + num19);
				PlaneManager.GetInstance().AddPlane((int)num19, false);
			}
			SingletonMonoBehaviour<ShootUpUserData>.Instance.SaveHavePlanes();
			IDictionary dictionary6 = (IDictionary)dictionary["treasurebox"];
			if (dictionary6 != null)
			{
				long num20 = (long)dictionary6["treasurebox1"];
				Debug.Log("s_treasurebox1 = " + num20);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxBronze((int)num20);
				long num21 = (long)dictionary6["treasurebox2"];
				Debug.Log("s_treasurebox2 = " + num21);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxSilver((int)num21);
				long num22 = (long)dictionary6["treasurebox3"];
				Debug.Log("s_treasurebox3 = " + num22);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxGold((int)num22);
				long num23 = (long)dictionary6["treasurebox4"];
				Debug.Log("s_treasurebox4 = " + num23);
				SingletonMonoBehaviour<ShootUpUserData>.Instance.setBoxDiamond((int)num23);
			}
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			this.isUUIDCreateStates = -1;
			Debug.Log("Login Error: " + www.error);
			if (www.error.IndexOf("503") != -1)
			{
				Application.LoadLevel("MaintenanceScene");
				this.isUUIDCreateStates = 503;
			}
		}
		www.Dispose();
	}

	private void PostCallBack_getCardMaster(WWW www)
	{
		Debug.Log("PostCallBack_getCardMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www);
			string contents = "cardMaster.json";
			string text = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, contents);
			ShootUpAccessUtil.ToFile(path, text);
			this.isUUIDCreateStates = 1;
			this.isConnection = false;
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
			this.isUUIDCreateStates = -1;
			if (www.error.IndexOf("503") != -1)
			{
				Application.LoadLevel("MaintenanceScene");
				this.isUUIDCreateStates = 503;
			}
		}
		www.Dispose();
	}

	
	private void PostCallBack_getWeaponMaster(WWW www)
	{
		Debug.Log("PostCallBack_getWeaponMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www.text);
			string contents = "weaponMaster.json";
			string text = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, contents);
			ShootUpAccessUtil.ToFile(path, text);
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
					KeyValuePair<string, string> keyValuePair = enumerator.Current;
					Debug.Log(keyValuePair.Key.ToString() + " -> " + keyValuePair.Value.ToString());
					if (keyValuePair.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

	private void PostCallBack_getUserExpMaster(WWW www)
	{
		Debug.Log("PostCallBack_getUserExpMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www.text);
			string contents = "userExpMaster.json";
			string text = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, contents);
			ShootUpAccessUtil.ToFile(path, text);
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
					KeyValuePair<string, string> keyValuePair = enumerator.Current;
					Debug.Log(keyValuePair.Key.ToString() + " -> " + keyValuePair.Value.ToString());
					if (keyValuePair.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

	private void PostCallBack_getAirFrameMaster(WWW www)
	{
		Debug.Log("PostCallBack_getAirFrameMaster");
		if (!string.IsNullOrEmpty(www.text))
		{
			Debug.Log("WWW Ok!: " + www.text);
			string contents = "airFrameMaster.json";
			string text = EncryptionUtil.DesEncryption_string(www.text, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			string path = string.Format("{0}/{1}", Application.persistentDataPath, contents);
			ShootUpAccessUtil.ToFile(path, text);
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
					KeyValuePair<string, string> keyValuePair = enumerator.Current;
					Debug.Log(keyValuePair.Key.ToString() + " -> " + keyValuePair.Value.ToString());
					if (keyValuePair.Value.ToString().IndexOf("503") != -1)
					{
						Application.LoadLevel("MaintenanceScene");
						this.isUUIDCreateStates = 503;
					}
				}
			}
		}
		www.Dispose();
	}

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
				if (CardManager.testcardlist.Count > 0)
				{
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
		this.isUUIDCreateStates = 1;
		yield break;
	}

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
