/*
 * Runs the results screen as a per-frame state machine on nowStep. INIT sums the dropped items
 * into a coin total, updates the best and cumulative records, and turns the run's miles into
 * experience through expProcess. OPENWAIT then shows the main panel and READY idles until a button
 * calls StartEXPUp, which may run the reward-box draw before EXPUP fills the slider. Each level
 * boundary the bar passes queues a level-up panel and a card panel. EVENT opens them one at a time
 * and NextEventCheck resumes; once nothing is queued, the results are saved to the server and the
 * finish button appears.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameResult : SingletonMonoBehaviour<GameResult> {
	public GameObject getCardPanel;
	public UI2DSprite getCardPanel_image;
	public UILabel getCardPanel_text;
	public UILabel getCardPanel_name;
	public ItemCard getCardPanel_card;
	/// <summary>
	/// Found by Finds inside the cloned card panel; ShowGetCardPanel writes to effects, so Finds
	/// must look these up before it calls ShowGetCardPanel.
	/// </summary>
	GameObject effects;
	GameObject getObject;
	GameObject coinTexture;

	/// <summary>
	/// Card type picked by the latest ShowGetCardPanel call; the field keeps its value between
	/// calls.
	/// </summary>
	private CardManager.CardTypeData types;

	/// <summary>
	/// READY has no case in Update: the screen sits idle there until a button callback (StartEXPUp
	/// or NextEventCheck) moves the step on.
	/// </summary>
	enum STEP {
		INIT,
		OPENWAIT,
		READY,
		CHECKMISSION,
		MISSIONRESULT,
		REWARDGET,
		EXPUP,
		EVENT,
		END,
		FINISHING,
	}
	/// <summary>
	/// Starts at INIT because that is the enum's first value; both Update and the button callbacks
	/// assign it.
	/// </summary>
	STEP nowStep;
	/// <summary>
	/// Accumulates deltaTime during INIT and OPENWAIT; INIT resets it to 0 so the OPENWAIT delay is
	/// timed from the end of INIT.
	/// </summary>
	float stepTime;
	public GameObject expGage;
	public GameObject lvUpParticlePrefab;
	public GameObject lvUpTextPrefab;
	public GameOverPanel gameOverPanel;
	public UISlider EXPProgress;
	public GameObject EXPGuage;
	UILabel expLabel;
	public GameObject finishButton;
	public GameObject resultDetailPanel;
	public static bool isResultDetailPanel = false;

	public SNSShare TwitterSystem;

	/// <summary>
	/// Queued by EXPUP and consumed by EVENT: type 1 opens the level-up panel and type 2 the card
	/// panel. Every node queued here carries a null param.
	/// </summary>
	public class EventNode {
		public int type;
		public IDictionary param;
		public EventNode( int eventType, Dictionary<int, int> eventParam ) {
			type = eventType;
			param = eventParam;
		}
	}

	/// <summary>
	/// Slider units per second, so filling one whole level of bar takes two seconds.
	/// </summary>
	readonly float lvUpSpeed = 0.5f;
	List<EventNode> eventlist = new List<EventNode>();
	Transform testPanel;
	public GameObject[] panels;
	GameObject nowEventObject;
	bool isPanelOpen;

	/// <summary>
	/// nowValue is the bar position and upValue the target, counted in levels: 1.25 means one full
	/// level plus a quarter. expProcess replaces both defaults during INIT.
	/// </summary>
	float nowValue = 0.5f;
	float upValue = 1.7f;
	/// <summary>
	/// Replaced in Start by the run's mile count, or 0 without a GameConfigObject.
	/// </summary>
	int obtainEXP = 4000;
	bool isLevelUp;
	/// <summary>
	/// Level-ups still to animate; expProcess sets it and EXPUP counts it down at each boundary.
	/// </summary>
	int levelUpCount;
	public int getCoin;
	public UILabel getCoinLabel;

	public GameObject MissionInfo;
	public UILabel MissionBreakCount;
	public UILabel MissionCount;
	public UILabel MissionRewardCount;
	public UITexture MissionBoxTexture;
	public UIPlayTween MissionPlayTween;
	public GameObject MissionComplete;

	public GameObject RewardInfo;
	public UITexture RewardBoxTexture;
	public GameObject RewardGetLabel;
	/// <summary>
	/// Stays 0 until the draw cycles it through 1 to 4; REWARDGET reloads the icon from this value
	/// every frame, so the icon follows the cycle.
	/// </summary>
	int getBoxId;

	public GameObject rewardOpenEffect;

	public UILabel MileCountLabel;
	public UILabel MileTotalCountLabel;
	public UILabel CoinMaxCountLabel;

	public GameObject levelLabel;
	public GameObject levelTextLabel;

	/// <summary>
	/// Set in INIT when the mission target is met; StartEXPUp uses it to choose between the reward
	/// draw and going straight to the fill.
	/// </summary>
	bool isMissionComplete;
	
	/// <summary>
	/// Per-type quantities and coin subtotals, filled in INIT from drop keys 40 to 43 and 45.
	/// </summary>
	int silverStar_count = 0;
	int goldStar_count = 0;
	int emerald_count = 0;
	int ruby_count = 0;
	int cosmicCrystal_count = 0;
	
	int silverStar_totalPrice = 0;
	int goldStar_totalPrice = 0;
	int emerald_totalPrice = 0;
	int ruby_totalPrice = 0;
	int cosmicCrystal_totalPrice = 0;
	
	public UILabel totalGoldLabel_coin;

	public UILabel silverStarLabel_coin;
	public UILabel goldStarLabel_coin;
	public UILabel emeraldLabel_coin;
	public UILabel rubyLabel_coin;
	public UILabel cosmicCrystalLabel_coin;
	
	public UILabel silverStarLabel_count;
	public UILabel goldStarLabel_count;
	public UILabel emeraldLabel_count;
	public UILabel rubyLabel_count;
	public UILabel cosmicCrystalLabel_count;
	
	public UITexture nowPlane;

	public static int gamePlayPrebUserLevel;		// プレイ前のレベルを保持しておく
	public static int levelUpDispCount;		// レベルアップ後の演出数を保持しておく

	/// <summary>
	/// Awake runs before INIT calls expProcess, so the level stored here is the one from before
	/// this run's experience is added.
	/// </summary>
	public void Awake () {
		gamePlayPrebUserLevel = ShootUpUserData.Instance.getLevel();
	}

	// Use this for initialization
	IEnumerator Start () {

		// 飛行機テクスチャの初期化
		nowPlane.mainTexture = PlaneManager.LoadPlaneSprite( ShootUpUserData.Instance.getAirPlaneType() ).texture;

		// Soundが無ければ作る
		if ( !SoundManager.Instance ) {
			// Creates the sound manager from its prefab when none exists, because the BGM call
			// below needs SoundManager.Instance.
			Instantiate( Resources.Load( "Prefab/Extra/SoundManager" ) );
		}
		// BGM の再生
		SoundManager.Instance.startBGM((int)SoundManager.BGM.RESULT);

		Debug.Log( "Now Level:" + ShootUpUserData.Instance.getLevel() );
		Debug.Log( "MaxLevel:" + UserExpManager.GetInstance().getMaxLevel());
		// Each mile becomes one experience point for expProcess.
		obtainEXP = GameConfigObject.Instance != null ? GameConfigObject.Instance.mileCount : 0;
		// panels[0] is the main result panel, while panels[1] and panels[2] are templates that the
		// level-up and card coroutines clone; all of them start hidden.
		foreach ( GameObject item in panels ) {
			item.SetActive( false );
		}

		// When isReturnComplete is set, the leftover game-over object is hidden and a fade starts;
		// OPENWAIT uses the same flag to pick its shorter delay.
		if ( ( GameConfigObject.Instance != null ) && GameConfigObject.Instance.isReturnComplete ) {
			GameObject.Find("gameover").SetActive(false);
			Camera.main.GetComponent<ScreenManager>().StartFade(true);
		}
		finishButton.SetActive(false);

		expLabel = EXPGuage.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
		expLabel.text = "Lv " + ShootUpUserData.Instance.getLevel();

		yield return null;
	}

	// Update is called once per frame
	void Update () {
		switch ( nowStep ) {
			case STEP.INIT:
				stepTime += Time.deltaTime;

				// After half a second this block runs once, because it ends by switching to
				// OPENWAIT.
				if ( stepTime > 0.5f ) {
					// ゲームオーバーの演出を非表示にする
					if ( gameOverPanel ) {
						gameOverPanel.ResetHide( true );
						gameOverPanel.RunHide( false );
					}

					stepTime = 0.0f;

					// double / firebom 対応 ( 所持コインをリザルト後に加算する)
					int maxCoin = ShootUpUserData.Instance.getMaxCoin();
					if ( GameConfigObject.Instance ) {
						foreach ( KeyValuePair<int, ShootUpManager.DropData> drop in GameConfigObject.Instance.resultDrop ) {
							// Every drop adds price times quantity, e.g. price 10 and quantity 3
							// adds 30. Keys outside the five labelled types still count toward
							// getCoin.
							getCoin = getCoin + ( drop.Value.price * drop.Value.value );

							Debug.Log ("drop.Key = " + drop.Key);

							switch (drop.Key) {
							case 40:
								silverStar_count = drop.Value.value;
								silverStar_totalPrice = silverStar_totalPrice + ( drop.Value.price * drop.Value.value );
								break;
							case 41:
								goldStar_count = drop.Value.value;
								goldStar_totalPrice = goldStar_totalPrice + ( drop.Value.price * drop.Value.value );
								break;
							case 42:
								emerald_count = drop.Value.value;
								emerald_totalPrice = emerald_totalPrice + ( drop.Value.price * drop.Value.value );
								break;
							case 43:
								ruby_count = drop.Value.value;
								ruby_totalPrice = ruby_totalPrice + ( drop.Value.price * drop.Value.value );
								break;
							case 45:
								cosmicCrystal_count = drop.Value.value;
								cosmicCrystal_totalPrice = cosmicCrystal_totalPrice + ( drop.Value.price * drop.Value.value );
								break;
							default:
								break;
							}
						}

						// With effect id 100, the total is scaled by effectValue_1 percent and
						// truncated: 200 coins with a value of 150 gives 300. The per-type
						// subtotals above were summed before this scaling, so only the total label
						// shows it.
						if ( GameConfigObject.Instance.planeData.effectId == 100 ) {
							getCoin = ( int )( getCoin * ( GameConfigObject.Instance.planeData.effectValue_1 / 100.0f ) );
						}

						int mile = GameConfigObject.Instance.mileCount;

						totalGoldLabel_coin.text = getCoin.ToString();
						silverStarLabel_coin.text = silverStar_totalPrice.ToString();
						goldStarLabel_coin.text = goldStar_totalPrice.ToString();
						emeraldLabel_coin.text = emerald_totalPrice.ToString();
						rubyLabel_coin.text = ruby_totalPrice.ToString();
						cosmicCrystalLabel_coin.text = cosmicCrystal_totalPrice.ToString();

						silverStarLabel_count.text = "x " + silverStar_count.ToString();
						goldStarLabel_count.text = "x " + goldStar_count.ToString();
						emeraldLabel_count.text = "x " + emerald_count.ToString();
						rubyLabel_count.text = "x " + ruby_count.ToString();
						cosmicCrystalLabel_count.text = "x " + cosmicCrystal_count.ToString();

						MileCountLabel.text = mile.ToString();

						// A tie also rewrites the stored maximum; maxCoin is shown in
						// CoinMaxCountLabel below.
						if ( getCoin >= maxCoin ) {
							maxCoin = getCoin;
							// 今回入手の方が大きければ上書き
							ShootUpUserData.Instance.setMaxCoin(maxCoin);
						}

						// マイル最大値チェック
						if ( ShootUpUserData.Instance.getMile_HiScore() < mile ) {
							ShootUpUserData.Instance.setMile_HiScore( mile );
						}

						// 累計マイルに加算する
						ShootUpUserData.Instance.setMile_total( mile );

						// 累計コインに加算する
						ShootUpUserData.Instance.setTotalCoin( getCoin );
					}
					// Shows the mile high score after this run's update, not the cumulative total.
					MileTotalCountLabel.text = ShootUpUserData.Instance.getMile_HiScore().ToString();
					CoinMaxCountLabel.text = maxCoin.ToString();
					// コインの保存
					getCoinLabel.text = getCoin.ToString();
					ShootUpUserData.Instance.setCoin( getCoin, false );

					// レベルアップによって表示するレベル数を決める。
					levelUpDispCount = expProcess();

					// The mission counts as complete once the broken-block count reaches the
					// target, e.g. 12 broken against a target of 10.
					if ( ( GameConfigObject.Instance != null ) && MissionInfo && GameConfigObject.Instance != null ) {
						MissionBreakCount.text = GameConfigObject.Instance.missionBlockCount.ToString();
						MissionCount.text = GameConfigObject.Instance.missionData.blockCount.ToString();
						MissionBoxTexture.mainTexture = Resources.Load< Texture >( "Sprite/block_hex_" + GameConfigObject.Instance.missionData.blockType );

						if ( GameConfigObject.Instance.missionBlockCount >= GameConfigObject.Instance.missionData.blockCount ) {
							MissionComplete.SetActive(true);
							MissionPlayTween.Play( true );
							isMissionComplete = true;
						}
					}

					nowStep = STEP.OPENWAIT;
				}
				break;
			case STEP.OPENWAIT:
				stepTime += Time.deltaTime;

				if ( GameConfigObject.Instance != null ) {
					// ゲーム中なら特に遅延なし
					if ( GameConfigObject.Instance.isReturnComplete ) {
						// A shorter 0.1 s delay applies when isReturnComplete is set, and 0.5 s
						// applies otherwise or without a config object.
						if ( stepTime > 0.1f ) {
							ShowResultPanel();
							// Places the bar at the starting fraction that expProcess computed,
							// before the fill begins.
							EXPProgress.value = nowValue;
							nowStep = STEP.READY;
						}
					}
					else {
						if ( stepTime > 0.5f ) {
							ShowResultPanel();
							EXPProgress.value = nowValue;
							nowStep = STEP.READY;
						}
					}
				}
				else {
					if ( stepTime > 0.5f ) {
						ShowResultPanel();
						EXPProgress.value = nowValue;
						nowStep = STEP.READY;
					}
				}
				break;
			case STEP.REWARDGET:
				// The texture is reloaded every frame while RewordBoxLots changes getBoxId, which
				// animates the slot.
				RewardBoxTexture.mainTexture = Resources.Load<Texture>("UI/Texture/itembox/icon_box_" + getBoxId );
				break;
			case STEP.EXPUP:
				Debug.Log("Slider.Value=" + EXPProgress.value);
				EXPProgress.value = nowValue;
				// Trace: nowValue 0.5 and upValue 1.25 with one level-up. After one second the bar
				// reaches 1.0, resets to 0 and the target drops to 0.25. Two events are queued.
				// When they are dismissed, the bar climbs to 0.25, the else branch runs, and EVENT
				// finds nothing queued.
				if ( nowValue < upValue ) {
					nowValue += lvUpSpeed * Time.deltaTime;
					// The bar passed a level boundary. newlv is the level the bar stands at, the
					// level after this round less the level-ups still to show. At max level it is
					// pinned full and the break skips queueing events, so the next frame reaches
					// the else branch and moves to EVENT.
					if ( nowValue >= 1.0f && expLabel != null ) {
						int newlv = ShootUpUserData.Instance.getLevel() - levelUpCount;
						if ( newlv >= UserExpManager.GetInstance().getMaxLevel() ) {
							nowValue = 1.0f;
							upValue = 1.0f;
							break;
						}
						if ( levelUpCount > 0 ) {
							levelUpCount--;
							nowValue = 0.0f;
							upValue -= 1.0f;
							expLabel.text = "Lv " + ( newlv + 1 );
						}

						// The level-up panel is queued first and opens first; both appear before
						// the bar continues.
						eventlist.Add( new EventNode( 1, null ) );
						eventlist.Add( new EventNode( 2, null ) );
						// The loop sound is paused rather than stopped, so NextEventCheck can
						// resume it once the panels are closed.
						SoundManager.Instance.PauseLoopSE((int)SoundManager.SE.EXP_UP);
						nowStep = STEP.EVENT;
					}

					EXPProgress.value = nowValue;
				}
				else {
					SoundManager.Instance.StopLoopSE((int)SoundManager.SE.EXP_UP);
					nowStep = STEP.EVENT;
				}
				break;
			case STEP.EVENT:
				// Only the first node of type 1 or 2 is handled per visit. It is removed, and the
				// method returns at once, so the list is never iterated past a removal. READY then
				// waits for the panel's button to call NextEventCheck.
				if ( eventlist != null ) {
					Debug.Log( "eventlist.Count = " + eventlist.Count );
					for ( int i = 0; i < eventlist.Count; i++ ) {
						EventNode node = eventlist[i];
						Debug.Log( "node = " + node );
						if ( node.type == 1 ) {
							StartCoroutine( ShowLevelUpPanel() );
							nowStep = STEP.READY;
							eventlist.Remove( node );
							return;
						}
						else if ( node.type == 2 ) {
							ShowItemGetPanel();
							nowStep = STEP.READY;
							eventlist.Remove( node );
							return;
						}
					}
				}

				// This point is reached only when no type 1 or 2 node remains; switching to END
				// keeps the server saves from repeating.
				nowStep = STEP.END;

				ShootUpUserData.Instance.ServerSaveUserInfo( true, true, false, false, false );
				ShootUpUserData.Instance.ServerSaveScoreChange();

				finishButton.SetActive( true );

				// Clears the static carry-over values so a later results screen starts fresh.
				levelUpDispCount = 0;
				gamePlayPrebUserLevel = 0;
				eventlist.Clear();
				break;
			case STEP.END:
				if ( !finishButton.activeSelf ) {
					finishButton.SetActive( true );
				}

				// Escape acts only while the detail panel is open, and the toggle closes it.
				if(isResultDetailPanel && Input.GetKeyDown(KeyCode.Escape)){
					ResultDetailPanelOpen();
				}
				break;
			case STEP.FINISHING:
				break;
		}
	}

	/// <summary>
	/// Destroys the config object carried from the game scene, then fades out and loads the menu.
	/// </summary>
	public void GoToMenu() {
		if ( GameConfigObject.Instance ) {
			Destroy( GameConfigObject.Instance.gameObject );
		}
		StartCoroutine( LoadMenu() );
	}

	IEnumerator LoadMenu() {
		Camera.main.GetComponent<ScreenManager>().StartFade(false);
		yield return new WaitForSeconds(1);
		Application.LoadLevel("MenuScene");
	}

	void ShowLevelUpEffect() {
		GameObject lvUpParticle = (GameObject)Instantiate(lvUpParticlePrefab);
		lvUpParticle.transform.localScale = Vector3.one;

		GameObject lvUpText = (GameObject)Instantiate(lvUpTextPrefab);
		lvUpText.transform.localScale =  Vector3.one;
	}

	void ShowResultPanel() {
		Debug.Log( "ShowResultPanel" );
		panels[0].SetActive(true);
	}

	/// <summary>
	/// Each call lowers levelUpDispCount before labelling the panel. If the pending count was 2 and
	/// the level is now 7, the first panel reads LEVEL 6 and the second reads LEVEL 7.
	/// </summary>
	public IEnumerator ShowLevelUpPanel() {
		levelUpDispCount--;
		GameObject pa = GameObject.Find( "UI Root/Panels" );
		// Yielding a non-null value waits one frame, so the clone and the lookups are spread over
		// several frames.
		yield return true;

		GameObject go = NGUITools.AddChild(pa, panels[1] );
		go.transform.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
		yield return true;
		nowEventObject = go;
		yield return true;

		// FindAbs searches direct children only, so the path PanelContainer, result_text,
		// Label_level is walked one level at a time.
		GameObject goContainer = FindAbs( go.gameObject.transform, "PanelContainer" );
		yield return true;
		GameObject goEventText = FindAbs( goContainer.gameObject.transform, "result_text" );
		yield return true;
		GameObject goLabelLevel = FindAbs( goEventText.gameObject.transform, "Label_level" );
		yield return true;
		goLabelLevel.GetComponent<UILabel>().text = "LEVEL " + ( ShootUpUserData.Instance.getLevel()-levelUpDispCount );

		// The main panel stays hidden while an event panel is up; NextEventCheck shows it again.
		panels[0].SetActive( false );
		go.SetActive( true );
	}

	void ShowItemGetPanel() {
		StartCoroutine( Finds() );
	}

	/// <summary>
	/// Clones the card panel, grants a card or coins through ShowGetCardPanel, then shows either
	/// the card or the coin icon.
	/// </summary>
	public IEnumerator Finds() {
		GameObject pa = GameObject.Find( "UI Root/Panels" );
		yield return true;

		GameObject go = NGUITools.AddChild( pa, panels[2] );
		go.transform.localScale = new Vector3( 1.2f, 1.2f, 1.2f );
		nowEventObject = go;
		yield return true;
		
		panels[0].SetActive(false);
		go.SetActive( true );

		// カード取得
		GameObject getCardPanel_card_obj = GameObject.Find("CardNode");
		GameObject getCardPanel_label = GameObject.Find("result_text");
		effects = FindAbs(getCardPanel_label.transform, "Label_Effect");
		getObject = FindAbs(getCardPanel_label.transform, "Label_Object");
		coinTexture = FindAbs(getCardPanel_card_obj.transform.parent, "coin");

		//レアリティ割合でレアリティ決定
		int rarityRang = 0;
		// Reads card_id from the level-table row for the current level, using its absolute value.
		// Values below 10 become a single-rarity range; 10 or more name a specific card type.
		List<UserExpManager.ExpData> clist = new List<UserExpManager.ExpData>( UserExpManager.levelList );
		foreach ( UserExpManager.ExpData listItem in clist ) {
			if ( listItem.level == ShootUpUserData.Instance.getLevel() ) {
				rarityRang = System.Math.Abs(listItem.card_id);
			}			
		}
		int ids;
		if (rarityRang < 10) {
			ids = ShowGetCardPanel (rarityRang, rarityRang, 0, getObject.GetComponent<UILabel>());
		} else {
			ids = ShowGetCardPanel (0, 0, rarityRang, getObject.GetComponent<UILabel>());
		}


		Debug.Log ("ids = " + ids);

		// A negative id (-1 to -4) means coins were granted instead of a card.
		if ( ids < 0 ) {
			// アイテムがコインだったら
			coinTexture.gameObject.SetActive(true);
			getCardPanel_card_obj.gameObject.SetActive(false);
		} else {
			coinTexture.SetActive(false);
			yield return true;
			// Looks up the granted id in the card list to fill the card display.
			List<CardManager.CardData> cardList = new List<CardManager.CardData>( CardManager.testcardlist );
			foreach ( CardManager.CardData card in cardList ) {
				if ( card.cardid == ids ) {
					getCardPanel_card_obj.GetComponent<ItemCard>().InitCard(card);
				}			
			}
		}
	}

	/// <summary>
	/// Returns the first direct child with an exact name match, or null; grandchildren are not
	/// searched.
	/// </summary>
	public GameObject FindAbs(Transform parent, string name) {
		for (int i = 0; i < parent.childCount; i++) {
			Transform child = parent.GetChild( i );
			if ( child.name.Equals( name ) ) {
				return child.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Called when an event panel is dismissed. It destroys that panel, then opens the next queued
	/// event, or resumes the fill and shows the main panel.
	/// </summary>
	public void NextEventCheck() {
		if ( nowEventObject ) {
			Destroy( nowEventObject );
		}

		if ( eventlist.Count > 0 ) {
			SoundManager.Instance.PauseLoopSE((int)SoundManager.SE.EXP_UP);
			nowStep = STEP.EVENT;
		}
		else {
			nowStep = STEP.EXPUP;
			SoundManager.Instance.ResumeLoopSE((int)SoundManager.SE.EXP_UP);
			ShowResultPanel();
		}
	}

	/// <summary>
	/// Called from a button while in READY; a completed mission runs the box draw first, and that
	/// draw itself moves to EXPUP afterwards.
	/// </summary>
	public void StartEXPUp() {
		if ( isMissionComplete ) {
			StartCoroutine( RewordBoxLots() );
			nowStep = STEP.REWARDGET;
		}
		else {
			nowStep = STEP.EXPUP;
			SoundManager.Instance.StartLoopSE((int)SoundManager.SE.EXP_UP);
		}
	}

	// レベルから経験値を計算し、Expを操作する。
	int expProcess() {
		List<UserExpManager.ExpData> clist = new List<UserExpManager.ExpData>( UserExpManager.levelList );
		int nowExp = ShootUpUserData.Instance.getExperiencePoint();
		int nowLevel = ShootUpUserData.Instance.getLevel();
		
		UserExpManager.ExpData expData = null;

		// At or above the maximum level, the maximum level's row supplies to_exp.
		if ( nowLevel >= UserExpManager.GetInstance().getMaxLevel() ) {
			foreach ( UserExpManager.ExpData listItem in clist ) {
				if ( listItem.level == UserExpManager.GetInstance().getMaxLevel() ) {
					expData = listItem;
				}
			}
		}
		else {
			foreach ( UserExpManager.ExpData listItem in clist ) {
				if ( listItem.level == nowLevel ) {
					expData = listItem;
				}
			}
		}
		nowValue = (float)(nowExp) / (float)(expData.to_exp);
		
		Debug.Log("nowExp=" + nowExp);
		Debug.Log("nowLevel=" + nowLevel);
		Debug.Log("nowValue=" + nowValue);
		Debug.Log("expData.goalExp=" + expData.to_exp);
		

		// 経験値を加算する。
		int levelUpResult = UserExpManager.expCal ( obtainEXP );
		if(levelUpResult > 0){
			isLevelUp = true;
		} else {
			isLevelUp = false;
		}

		int upLevel = ShootUpUserData.Instance.getLevel();
		if ( upLevel >= UserExpManager.GetInstance().getMaxLevel() ) {
			foreach ( UserExpManager.ExpData listItem in clist ) {
				if ( listItem.level == UserExpManager.GetInstance().getMaxLevel() ) {
					expData = listItem;
				}
			}
		}
		else {
			foreach ( UserExpManager.ExpData listItem in clist ) {
				if ( listItem.level == upLevel ) {
					expData = listItem;
				}
			}
		}
		Debug.Log("expData.goalExp=" + expData.to_exp);
		upValue = (float)(ShootUpUserData.Instance.getExperiencePoint()) / (float)(expData.to_exp);
		
		Debug.Log("upExp=" + ShootUpUserData.Instance.getExperiencePoint());
		Debug.Log("upLevel=" + upLevel);
		Debug.Log("upValue1=" + upValue);

		if(isLevelUp){
			// レベルアップしたら燃料がFULLにする
			ShootUpUserData.Instance.setFuel(ShootUpUserData.Instance.getFuelLimit(), false);
			// Each level gained adds a whole unit to the target, so EXPUP fills the bar once per
			// level before stopping at the final fraction.
			levelUpCount = upLevel - nowLevel;
			upValue += levelUpCount;
		}

		//想定外の動きがないかをcheckしてみたかった
		Debug.Log("isLevelUp=" + isLevelUp);
		Debug.Log("upValue2=" + upValue);
		Debug.Log("LevelUpCount=" + levelUpCount);

		// データベースに保存する
		ShootUpUserData.Instance.ServerSaveHitPoint( true, true, true );

		// Start stores this value in levelUpDispCount, which labels the level-up panels.
		return levelUpResult;
	}

	/// <summary>
	/// Waits a second, swaps the mission info for the reward info, spins the box icon, then draws a
	/// box by weight, stores it and starts the fill.
	/// </summary>
	IEnumerator RewordBoxLots() {
		yield return new WaitForSeconds(1.0f);

		MissionInfo.SetActive(false);
		MissionComplete.SetActive(false);
		RewardInfo.SetActive(true);

		// 抽選
		int slotCount = 20;
		// Twenty steps 0.05 s apart, with getBoxId wrapping from 4 to 1. A mouse press on the
		// frame after a step ends the spin early; the spin does not affect the result.
		while ( slotCount-- > 0 ) {
			getBoxId++;
			if ( getBoxId > 4 ) {
				getBoxId = 1;
			}
			yield return new WaitForSeconds(0.05f);

			if ( Input.GetMouseButtonDown(0) ) {
				break;
			}
		}
	
		// 設定した確率で一致したらそれを使用
		int[] rewardRotValues = null;
		int userLevel = ShootUpUserData.Instance.getLevel();
		// Weights for boxes 1 to 4 by player level. They are compared against a roll of 0 to 99,
		// and each row sums to 100.
		if ( userLevel <= 20 ) {
			rewardRotValues = new int[]{ 70, 25, 3, 2 };
		}
		else if ( userLevel <= 50 ) {
			rewardRotValues = new int[]{ 50, 30, 15, 5 };
		}
		else if ( userLevel <= 80 ) {
			rewardRotValues = new int[]{ 40, 40, 15, 5 };
		}
		else {
			rewardRotValues = new int[]{ 30, 30, 30, 10 };
		}		
		int lotsum	= 0;
		// Example for level 30 with weights 50, 30, 15, 5 and a roll of 85: 50 and 80 do not
		// exceed it, but 95 does, so box 3 is chosen.
		int rand	= UnityEngine.Random.Range( 0, 100 );
		{
			for ( int i = 0; i < rewardRotValues.Length; i++ ) {
				if ( rewardRotValues[i] + lotsum > rand ) {
					getBoxId = i + 1;
					break;
				}
				lotsum += rewardRotValues[i];
			}
		}
		RewardBoxTexture.mainTexture = Resources.Load< Texture >("UI/Texture/itembox/icon_box_" + getBoxId );
		
		// 抽選で決まった箱をインクリメントして保存
		switch ( getBoxId ) {
			case 1:
			{
				int have = ShootUpUserData.Instance.getBoxBronze ();
				if ( have < 99 ) {
					ShootUpUserData.Instance.setBoxBronze (have + 1);
				}
			}
				break;
			case 2:
			{
				int have = ShootUpUserData.Instance.getBoxSilver ();
				if ( have < 99 ) {
					ShootUpUserData.Instance.setBoxSilver (have + 1);
				}
			}
				break;
			case 3:
			{
				int have = ShootUpUserData.Instance.getBoxGold ();
				if ( have < 99 ) {
					ShootUpUserData.Instance.setBoxGold (have + 1);
				}
			}
				break;
			case 4:
			{
				int have = ShootUpUserData.Instance.getBoxDiamond ();
				if ( have < 99 ) {
					ShootUpUserData.Instance.setBoxDiamond (have + 1);
				}
			}
				break;
		}

		// 獲得箱の情報を保存(ミッション更新後に行わないとおかしなことになるので・・・)
		ShootUpUserData.Instance.ServerSaveTreasurebox();

		// 開いたらラベルを表示し、箱状態を元に戻す
		RewardGetLabel.SetActive(true);
		rewardOpenEffect.SetActive(false);
		RewardBoxTexture.GetComponent<TweenScale>().enabled = true;
		// The fill starts only after the draw has been saved.
		nowStep = STEP.EXPUP;
		SoundManager.Instance.StartLoopSE((int)SoundManager.SE.EXP_UP);
	}

	/// <summary>
	/// Each call flips the static flag and shows or hides the detail panel to match.
	/// </summary>
	public void ResultDetailPanelOpen(){
		isResultDetailPanel = !isResultDetailPanel;
		if(isResultDetailPanel){
			resultDetailPanel.gameObject.SetActive(true);
		} else {
			resultDetailPanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Picks a card type, either at random from the from..to rarity list or by cardIdSet. It then
	/// grants a new card, upgrades one already held, or pays coins. The return value is the card
	/// id, or a negative value for coins.
	/// </summary>
	public int ShowGetCardPanel(int from, int to, int cardIdSet = 0, UILabel objectLabel = null) {	//～レアリティ以下の表示
		Debug.Log("from = " + from);
		Debug.Log("to = " + to);
		Debug.Log("cardIdSet = " + cardIdSet);

	    //リストの並び替え
		List<CardManager.CardTypeData> clist =  CardManager.TypeListSortRarity(from, to);
		
		if (cardIdSet == 0) {
			int cardTypeDecide = UnityEngine.Random.Range(0, clist.Count);
			Debug.Log("cardTypeDecide = " + cardTypeDecide);

			types =  clist.ElementAtOrDefault (cardTypeDecide);
		} else {
			foreach (CardManager.CardTypeData typeData in clist) {
				if (cardIdSet == typeData.cardType) {
					types = typeData;
				}
			}
		}

		int cardType = types.cardType;
		Debug.Log("cardType = " + cardType);

		int ids = -1; 
		int coin = 0;
		// Resets the shared isLevelUp field that expProcess set; after this call it means a card
		// upgrade.
		isLevelUp = false; 

		CardManager.CardData srcCard = CardManager.GetInstanse().SeachCard(cardType, true);
		// Card ids are the type times ten plus the card's level. Type 12 not yet owned gives 120;
		// type 12 owned at level 2 gives 123.
		if (srcCard == null) {
			//ひけていない場合
			ids = cardType * 10;
		} else {
			//レベルアップ条件１：レアリティ以下がすでに出ていること
			//レベルアップ条件２：まだ最大レベルに達していないこと
			//レベルアップ条件３（関係ないね）：CardIDがマジで全部含まれていること
			ids = cardType * 10 + (srcCard.getLevel () + 1);
			// The upgrade happens only if that next id exists, in which case the old card is
			// discarded; otherwise the grant falls back to CardBuyRate(to) coins.
			if (CardManager.GetInstanse ().CardExist (ids)) {
				effects.GetComponent<UILabel> ().text = "LEVEL UP!!";
				CardManager.GetInstanse ().disCardId (srcCard.cardid, false);
				isLevelUp = true;
			} else {
				//これ以上レアリティが増えない
				//buyRateはFirst
				ids = -1; 
				coin = CardManager.CardBuyRate (to);
			}
		}

		if (ids == -1) {
			Debug.Log ("カード取得不可（ここでゴールド付与）");
			if (objectLabel != null) objectLabel.text = coin.ToString () + " COIN";

			// For to from 1 to 4, the coins are added and the id becomes minus to. Any other value
			// of to, such as 0 from the fixed-type path, keeps -1 and adds no coins.
			switch ( to ) {
				case 1:
					ShootUpUserData.Instance.setCoin( coin, false );
					// 各コイン類の合計値を更新
					ShootUpUserData.Instance.setTotalCoin(coin);
					ids = -1;
					break;
				case 2:
					ShootUpUserData.Instance.setCoin( coin, false );
					// 各コイン類の合計値を更新
					ShootUpUserData.Instance.setTotalCoin(coin);
					ids = -2;
					break;
				case 3:
					ShootUpUserData.Instance.setCoin( coin, false );
					// 各コイン類の合計値を更新
					ShootUpUserData.Instance.setTotalCoin(coin);
					ids = -3;
					break;
				case 4:
					ShootUpUserData.Instance.setCoin( coin, false );
					// 各コイン類の合計値を更新
					ShootUpUserData.Instance.setTotalCoin(coin);
					ids = -4;
					break;
				default:
					break;
			}
		} else {
			// Only a non-negative id reaches this branch, so every card grant or upgrade ends
			// here.
			CardManager.GetInstanse().AddCard(ids, true);
		}
		return ids;
	}

	/// <summary>
	/// Formats the run's mile count and getCoin into the share text and passes it, with a link and
	/// tags, to the share component.
	/// </summary>
	public void PostTweet()
	{
		string tweet = string.Format( "{0}マイル到達！{1}コイン入手！ 「スタークラッシャー」小惑星帯を潜り抜けて宇宙の果てを目指せ！【ゲーム工房】", GameConfigObject.Instance.mileCount, getCoin ); 
		TwitterSystem.TwitterShare( tweet , "http://games.example/product/starcrusher/", "スタークラッシャー,ゲーム工房");
	}
}
