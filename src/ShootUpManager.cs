/*
 * Runs one play session of a vertically scrolling hex-block shooter, from setup to the hand-off to
 * the result scene. Update drives a step machine: INIT waits for map data, applies plane and card
 * effects, then builds the block grid. READY and GOING play the intro and ease the background into
 * place. GAME handles taps, moves and shots, and recycles the lowest block group to the top as the
 * board scrolls. END or RETURN then loads the result scene. Blocks live in blockList, and their
 * rows stay relative to NowBlockMinPoint, which each recycle advances so that absolute rows keep
 * growing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShootUpManager : SingletonMonoBehaviour<ShootUpManager> {

	/// <summary>
	/// Every block created for the board, in creation order: column changes fastest, then row.
	/// CreateBlocksMap assigns map data by list index, so this order decides which map cell each
	/// block receives.
	/// </summary>
	private List<Block> blockList = new List<Block> ();
	private RaycastHit2D ray;
	private Camera mycamera;

	public GameObject player;
	public GameObject blockNode;
	public GameObject backGround;
	/// <summary>
	/// Background local position taken when READY ends; the GOING easing starts from here and ends
	/// at y = 0.
	/// </summary>
	private Vector3 backGroundStartPosition;

	/// <summary>
	/// Percent bonus to the plane's full ammo, summed from effect 41 during INIT before the ammo
	/// count is worked out from it.
	/// </summary>
	public int bulletUp = 0;
	/// <summary>
	/// Shots left. INIT overwrites it from plane data; ChangeNumOfLoadedBullets adjusts it during
	/// play.
	/// </summary>
	public int numOfLoadedBullets = 30;
	public GameObject LabelBulletHeader;
	public GameObject LabelDistanceHeader;
	public GameObject LabelBulletFooter;
	public GameObject LabelDistanceFooter;
	public GameObject LabelNowMissionBlockHeader;
	public GameObject LabelMissionBlockHeader;
	public GameObject LabelNowMissionBlockFooter;
	public GameObject LabelMissionBlockFooter;
	public GameObject LabelTitleMissionOrder;
	public GameObject LabelTitleMissionReward;
	public GameObject LabelTitleMissionSprite;
	public UITexture bulletTypeIcon;

	public int NowScrollCount = 0;		// 何回スクロールが発生したか
	/// <summary>
	/// Nothing in this class changes it. It is the absolute row that ends the run in GameStep, and
	/// getNowMile derives the distance shown from it.
	/// </summary>
	public int NowBlockMaxPoint = 0;	// スクロールしながらブロックを渡す
	public GameObject bomb;

	/// <summary>
	/// Absolute row of relative row 0. Absolute row = blockPosition.y + NowBlockMinPoint. Each
	/// recycle adds blockLength, so blocks that move down one group keep their absolute rows.
	/// </summary>
	public int NowBlockMinPoint = 0;

	/// <summary>
	/// Units per second that blockNode moves down while scrollEnable is set. GameStep keeps it
	/// between 1 and about 3, depending on whether ammo remains.
	/// </summary>
	public float scrollspeed = 1;

	public MapDataManager mapDataManager;
	public ScreenManager screenManager;

	/// <summary>
	/// Gates the per-frame downward move of blockNode at the end of Update. READY sets it, and
	/// ShootBlock turns it back on.
	/// </summary>
	public bool scrollEnable = false;

	public STEP nowStep = STEP.INIT;

	/// <summary>
	/// Seconds spent in the current step. Each step change resets it, and GOING's easing also reads
	/// it.
	/// </summary>
	private float stepTime;

	public UIRoot uiroot;
	/// <summary>
	/// Scene panels found by name during INIT. Code that indexes this map before INIT has filled it
	/// throws a KeyNotFoundException.
	/// </summary>
	public Dictionary<string,GameObject> PanelsObject = new Dictionary<string,GameObject>();

	public BoxCollider2D destroyArea;

	/// <summary>
	/// When set, CreateBlock puts new blocks under this manager's transform instead of under
	/// blockNode.
	/// </summary>
	public static bool isReCreate = false;

	/// <summary>
	/// The usual path is INIT, READY, GOING, GAME, then END or RETURN, then FINISHING.
	/// OnShootUpButton can move READY straight to GAME.
	/// </summary>
	public enum STEP{
		INIT,
		READY,
		GOING,		// リザルトから帰ってきたときの専用状態
		GAME,		// 普通にゲーム中
		END,
		RETURN,
		FINISHING		// シーン遷移中
	}
	/// <summary>
	/// Drop id to count and price. Counts start at zero, effect 5 scales a price by a percentage,
	/// and getDropItem adds ids it has not seen with price 1. END and RETURN pass this whole map to
	/// GameConfigObject.
	/// </summary>
	Dictionary<int,DropData> dropItems = new Dictionary<int,DropData>(){		// 獲得、価格
		{20,new DropData(0,1)},
		{21,new DropData(0,2)},
		{22,new DropData(0,3)},
		{23,new DropData(0,4)},
		{40,new DropData(0,2)},
		{41,new DropData(0,3)},
		{42,new DropData(0,4)},
		{43,new DropData(0,6)},
		{45,new DropData(0,8)},
	};

	public Header header;
	public GameObject cardCenterFooter;
	public GameObject cardLeftFooter;
	public GameObject cardRightFooter;
	public GameObject missionOrderSpriteHeader;
	public GameObject missiomOrderSpriteFooter;
	public GameObject gameFinishEffect;
	public GameObject gameFinishPointObject;

	public float GoingTime = 2f;

	public bool powerUpMagnet = false;
	public bool powerUpRush = false;
	public const int POWERUP_MAGNET_ID = 60;
	public const int POWERUP_RUSH_ID = 10;
	/// <summary>
	/// Neighbourhood radius that radarSearchBlock uses. Effect 42 sets it.
	/// </summary>
	int RADAR_SEARCH_RANGE = 3;
	public bool radarSearch = false;

	/// <summary>
	/// Creates the config and sound singletons from prefabs when the scene has none, so later
	/// Instance lookups work. It also fills the mission labels, which do not change during the run.
	/// </summary>
	private void Start(){
		Bullet.AliveBullets.Clear();
		if (FindObjectOfType<GameConfigObject>() == null) {
			Instantiate(Resources.Load("Prefab/GameConfig"));
		}
		if (SoundManager.Instance == null) {
			Instantiate(Resources.Load("Prefab/Extra/SoundManager"));
		}
		SoundManager.Instance.startBGM (1);

		PrintLabelAtOnce();
		bulletTypeIcon.mainTexture = BulletExpManager.BulletTextureAtLevel( ShootUpUserData.Instance.getBulletType() );
	}

	private void Update(){
		// Runs every frame, even while paused, so the shared mile count always follows the current
		// max point.
		SingletonMonoBehaviour<GameConfigObject>.Instance.mileCount = getNowMile ();
		if (GameConfigObject.isPause == false) {

			switch (nowStep) {
			case STEP.INIT:
				// INIT setup runs once, on the first unpaused frame where the map data reports
				// loaded. The step then moves to READY, so the Adds below are not repeated.
				if (mapDataManager.isLoaded == true) {
					player.GetComponent<ShootUpPlayer>().setPlaneImage(SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.airFrameId);
					bulletUp = 0;
					if (SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.effectId != 0) {
						Debug.Log ("//機体の効果を発動する");
						// Plane and card effects must run before AllLotExtend, the ammo
						// calculation and CreateBlocks, because they feed lot extensions, drop
						// changes and bulletUp into all three.
						ExecuteCardEffect (SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.effectId, 
							SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.effectValue_1,
							SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.effectValue_2);
					}
					foreach (var aCard in CardManager.GetInstanse ().setCards) {
						if (aCard != null && aCard.effect != null) {
							foreach (var effect in aCard.effect) {
								Debug.Log ("//カードの効果を発動する");
								ExecuteCardEffect (effect.effect, effect.value1, effect.value2);
							}
						}
					}
					SingletonMonoBehaviour<MapDataManager>.Instance.AllLotExtend ();

					Debug.Log ("bulletUp = " + bulletUp);
					// Example: with fullBullet 30 and bulletUp 25, 30 × 1.25 = 37.5, which
					// truncates to 37 shots.
					numOfLoadedBullets = (int)(SingletonMonoBehaviour<GameConfigObject>.Instance.planeData.fullBullet * (1 + bulletUp/100f));

					// Builds the grid before the panels are looked up. The player then starts at
					// grid cell (3, 4), placed on the start image.
					CreateBlocks ();
					player.GetComponent<ShootUpPlayer> ().playerPosition = new Vector2 (3, 4);
					player.transform.position = GameObject.Find ("start_img").transform.position;

					scrollEnable = false;

					// GameObject.Find returns only active objects, so each named panel must be
					// active when INIT runs. A missing panel throws on .gameObject.
					PanelsObject.Add ("gameover", GameObject.Find ("gameover").gameObject);
					PanelsObject.Add ("mission_panel", GameObject.Find ("mission_panel").gameObject);
					PanelsObject.Add ("mission_complete", GameObject.Find ("mission_complete").gameObject);
					PanelsObject.Add ("mission_clear", GameObject.Find ("mission_clear").gameObject);
					PanelsObject.Add ("bg_pre", GameObject.Find ("bg_pre").gameObject);
					PanelsObject.Add ("Emergency", GameObject.Find ("Emergency").gameObject);
					PanelsObject["gameover"].SetActive (false);
					PanelsObject["mission_panel"].SetActive (true);
					PanelsObject["mission_complete"].SetActive (false);
					PanelsObject["mission_clear"].SetActive (false);
					PanelsObject["Emergency"].SetActive (false);

					gameFinishEffect.SetActive (false);

					stepTime = 0;
					nowStep = STEP.READY;
					screenManager.StartFade (true); 

					CardLabel ();
					PrintLabel();

				}
				break;
			case STEP.READY:
				stepTime += Time.deltaTime;


				if (stepTime > 0.5f) {
					SoundManager.Instance.startSE (9);
				}

				// After 4.5 seconds scrolling starts at speed 0, so nothing moves yet. The player
				// tweens to the origin over 1.25 seconds while GOING eases the background in.
				if (stepTime > 4.5f) {
					scrollEnable = true;
					scrollspeed = 0;
					backGround.GetComponent<ScrollBackGround> ().scrollEnable = true;
					backGround.GetComponent<ScrollBackGround> ().scrollspeed = 0;
					stepTime = 0;
					nowStep = STEP.GOING;
					PanelsObject ["mission_panel"].SetActive(false);
					// Captured here, and not in INIT, so that the easing starts from wherever the
					// background sits when GOING begins.
					backGroundStartPosition = backGround.transform.localPosition;
					iTween.MoveTo (player, iTween.Hash ("position", Vector3.zero, "time", 1.25f, 
						"oncomplete", "complete", "oncompletetarget", player, "easeType", "linear"));
				}
				break;
			case STEP.GOING:
				// When the easing ends, blocks scroll at 1 and the background at 0.5. Parenting
				// the player to blockNode makes it ride along with the blocks from then on.
				if (stepTime > GoingTime) {
					scrollspeed = 1f;
					backGround.GetComponent<ScrollBackGround> ().scrollspeed = 0.5f;
					player.transform.parent = blockNode.transform;
					stepTime = 0;
					nowStep = STEP.GAME;
					Destroy (PanelsObject["bg_pre"]);
				} else {
					stepTime += Time.deltaTime;
					// Quartic ease-out: the formula simplifies to start.y × (t/GoingTime − 1)^4.
					// It gives start.y at t = 0 and 0 at t = GoingTime.
					float tmpVal = stepTime;
					Vector3 tmpPos = backGround.transform.localPosition;
					tmpVal /= GoingTime;
					tmpVal -= 1;
					// Example: with GoingTime 2 and stepTime 1, tmpVal is −0.5, so y = start.y ×
					// (0.0625 − 1) + start.y = 0.0625 × start.y.
					tmpPos.y = backGroundStartPosition.y * (tmpVal * tmpVal * tmpVal * tmpVal - 1) + backGroundStartPosition.y;
					backGround.transform.localPosition = tmpPos;
					// blockNode tracks the background, 0.1 below it, during the intro.
					blockNode.transform.localPosition = new Vector3 (0, tmpPos.y - 0.1f);
				}

				break;
			case STEP.GAME:

				GameStep ();
				break;
			case STEP.END:
				stepTime += Time.deltaTime;
				if (stepTime > 1f) {
					// The run ended with ammo left. After one second the drops and final mile
					// count go into GameConfigObject and the result scene loads at once.
					SingletonMonoBehaviour<GameConfigObject>.Instance.resultDrop = dropItems;	// リザルトのページに入るのに十分な時間経過してからデータを渡す。
					SingletonMonoBehaviour<GameConfigObject>.Instance.mileCount = getNowMile ();
					Application.LoadLevel ("GameResultScene");
					nowStep = STEP.FINISHING;
				}
				break;
			case STEP.RETURN:
				stepTime += Time.deltaTime;
				// The run ended out of ammo. After five seconds it flags isReturnComplete and goes
				// through GoToResult, which fades out before loading.
				if (stepTime > 5f) {
					SingletonMonoBehaviour<GameConfigObject>.Instance.resultDrop = dropItems;
					SingletonMonoBehaviour<GameConfigObject>.Instance.mileCount = getNowMile ();
					SingletonMonoBehaviour<GameConfigObject>.Instance.isReturnComplete = true;
					GoToResult ();
					nowStep = STEP.FINISHING;
				}
				break;
			case STEP.FINISHING:
				// Stays here, stopping every sound effect each frame, until the scene load
				// replaces this object.
				SingletonMonoBehaviour<SoundManager>.Instance.StopAllSE();
				break;
			}
		}

		// Moves the board down by scrollspeed units per second. Example: at speed 1 and 60 fps,
		// each frame shifts it about 0.0167.
		if (scrollEnable == true) {
			// 下にスライドする
			blockNode.transform.position = blockNode.transform.position + new Vector3 (0, -1 * scrollspeed * Time.deltaTime, 0);
		}

	}

	private IEnumerator StartShootSE(float delay){
		yield return new WaitForSeconds (delay);
		SoundManager.Instance.startSE (9);
	}

	/// <summary>
	/// Dispatches an effect id from plane data or a card. Most ids forward value1 and value2 to
	/// MapDataManager extensions; 5, 41 and 42 change this manager's own state. Ids not listed do
	/// nothing.
	/// </summary>
	public void ExecuteCardEffect(int effect_id, int value1, int value2)
	{
		Debug.Log ("effect_id = " + effect_id);
		Debug.Log ("value1 = " + value1);
		Debug.Log ("value2 = " + value2);
		switch (effect_id){
		case 1: //BLOCK_LOTUP
			Debug.Log ("AddLotExtend:BLOCK_LOTUP:" + value1 + "," + value2);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddLotExtend(value1, value2);
			break;
		case 2: //START_DOUBLE_DROP
			Debug.Log ("AddLotExtend:START_DOUBLE_DROP:" + value1 + "," + value2);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddDropExtend(value1, value2, 0);
			break;
		case 3: //BLOCK_CHANGE_BOMB
			Debug.Log ("AddLotExtend:BLOCK_CHANGE_BOMB:" + value1 + "," + value2);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddBlockChange(value1, value2, 200);
			break;
		case 4: //BLOCK_CHANGE_HEAL
			Debug.Log ("AddLotExtend:BLOCK_CHANGE_HEAL:" + value1 + "," + value2);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddBlockChange(value1, value2, 300);
			break;
		case 5: //START_BUY_UP
			Debug.Log ("AddLotExtend:START_BUY_UP:" + value1 + "," + value2);
			int changeTarget = value1;
			if( dropItems.ContainsKey(changeTarget) && dropItems[changeTarget] != null ){
				// Percent scaling, truncated. Example: price 4 with value2 150 gives (int)(4 × 150
				// / 100f) = 6. Ids missing from dropItems are ignored.
				dropItems[changeTarget].price = (int)(dropItems[changeTarget].price * value2 / 100f);
			}
			break;
		case 22: //START_LENGTH_CHANGE
			Debug.Log ("AddLotExtend:START_LENGTH_CHANGE:" + value1 + "," + value2);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddDropExtend(value1, value2, 0);
			break;
		case 23: //START_BULLETUP_UP
			Debug.Log ("AddLotExtend:START_BULLETUP_UP:" + value1 + "," + value2);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddDropExtend(value1, value2, 0);
			break;
		case 24: //START_UNKNOWN_DROP_UP
			Debug.Log ("AddLotExtend:START_UNKNOWN_DROP_UP:" + value2);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddDropExtend(44, value2, 0);
			break;
		case 41: // START_BULLET_UP
			Debug.Log ("AddLotExtend:START_BULLET_UP:" + value2);
			// Only effects applied before the ammo calculation in INIT affect the starting count.
			bulletUp += value2;
			break;
		case 42: // START_RADAR
			Debug.Log ("AddLotExtend:START_RADAR:" + value2);
			// Sets the radius and turns on the neighbourhood scan that radarSearchBlock performs.
			RADAR_SEARCH_RANGE = value2;
			radarSearch = true;
			break;
		case 100: // START_RESULT_COIN_UP
			Debug.Log ("AddLotExtend:START_RESULT_COIN_UP");
			break;
		case 101: // START_MUGNET
			Debug.Log ("AddLotExtend:START_MUGNET");
			setPowerUp(POWERUP_MAGNET_ID, true, 0);
			break;
		case 102: // START_STAR_BOMB
			Debug.Log ("AddLotExtend:START_STAR_BOMB");
			SingletonMonoBehaviour<MapDataManager>.Instance.AddBlockChange(40, value1, 200);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddBlockChange(41, value2, 200);
			break;
		case 103: // START_STAR_BOMB
			Debug.Log ("AddLotExtend:START_STAR_BOMB");
			SingletonMonoBehaviour<MapDataManager>.Instance.AddBlockChange(40, value1, 200);
			SingletonMonoBehaviour<MapDataManager>.Instance.AddLotExtend(40, value2);
			break;
		}
	}


	/// <summary>
	/// Fades out through the main camera's ScreenManager, then loads the result scene one second
	/// later.
	/// </summary>
	public void GoToResult()
	{
		StartCoroutine (LoadResult ());
	}
	private IEnumerator LoadResult(){
		Camera.main.GetComponent<ScreenManager> ().StartFade (false);
		yield return new WaitForSeconds(1);
		Application.LoadLevel ("GameResultScene");

	}



	// 撃ったタイミングで出る
	public void ShootBlock(Block bl)
	{

		// Turns the player toward the target block, spawns a bullet and spends ammo, then starts
		// scrolling if it has not started yet.
		Vector2 diff =bl.gameObject.transform.localPosition - player.transform.localPosition;
		float rot = Mathf.Atan2 (diff.y, diff.x);
		// Atan2 is in radians and turned into degrees. The −90 makes an upward-facing sprite point
		// at the block, and subtracting the current z makes the relative Rotate end at that
		// absolute angle. Example: a block straight to the right gives 0° − 90 = −90°.
		player.transform.Rotate (new Vector3 (0, 0, rot * 180 / Mathf.PI - 90 - player.transform.rotation.eulerAngles.z));


		// Texture and target are set on the loaded prefab, so each Instantiate copy below starts
		// with them.
		GameObject bullet_tmp = Resources.Load ("Prefab/PlayerBullet") as GameObject;
		bullet_tmp.GetComponent<Bullet> ().setTextureAtLevel (ShootUpUserData.Instance.getBulletLevel());
		bullet_tmp.GetComponent<Bullet> ().targetBlock = bl;

		// 通常の球
		if(numOfLoadedBullets <= 0 && bl.breakType == Block.BreakType.REPAIR){
			// With no ammo, REPAIR targets still get a bullet, but NoBulletsAction also runs
			// below.
			GameObject.Instantiate (bullet_tmp,player.transform.position,player.transform.localRotation);
		}

		// Each shot with ammo left spawns a bullet. Only blocks that are neither REPAIR nor
		// NOBREAK cost a round.
		if(numOfLoadedBullets > 0){
			GameObject.Instantiate (bullet_tmp,player.transform.position,player.transform.localRotation);
			if (bl.breakType != Block.BreakType.REPAIR && bl.breakType != Block.BreakType.NOBREAK){
				ChangeNumOfLoadedBullets( -1, 0);
			}
			SoundManager.Instance.startSE (7);
		} else {
			player.GetComponent<ShootUpPlayer> ().NoBulletsAction ();
		}



		// The first shot after scrolling is off switches it back on for both the board and the
		// background, and closes the mission panel.
		if ( scrollEnable == false ) {
			scrollEnable = true;
			backGround.GetComponent<ScrollBackGround> ().scrollEnable = true;
			PanelsObject ["mission_panel"].SetActive(false);
		}

	}


	/// <summary>
	/// Handles one GAME frame: it refreshes labels, turns input into player moves, adjusts scroll
	/// speed, checks for game over and recycles block groups.
	/// </summary>
	private void GameStep(){
		PrintLabel ();

		// A new tap is taken only when no bullet is in flight. It aims at the tapped visible
		// block.
		if (Input.GetMouseButtonDown (0) && Bullet.AliveBullets.Count < 1) {
			Vector2 position = Input.mousePosition;
			Vector2 position2d = (Vector2)Camera.main.ScreenToWorldPoint (position);
			Block block  = GetTapBlock( position2d );
			if (block != null && block.isHide == false) {
				Vector2 nowPlayerPos = player.GetComponent<ShootUpPlayer>().playerPosition;
				// The side argument is −1 when the tapped block's absolute column is right of the
				// player, else 1. Rows are absolute on both sides of the comparison.
				Vector2 nearBlockPos  = block.getNearBlockPos (getBlockAbsPoint(block.blockPosition).x > nowPlayerPos.x ? -1 : 1, 1);
				// An x of −1 means no neighbour was found, and the tap is ignored.
				if ((int)nearBlockPos.x != -1) {
					// For a non-NORMAL block the player moves to the neighbour and stores the
					// block to shoot. A NORMAL block is walked onto with no shot.
					if (block.BlockType != BlockType.NORMAL) {
						player.GetComponent<ShootUpPlayer> ().target = getBlockAbsPoint( nearBlockPos );
						player.GetComponent<ShootUpPlayer> ().StartMoveing (player.GetComponent<ShootUpPlayer> ().target);
						player.GetComponent<ShootUpPlayer> ().isLinearMove = false;
						player.GetComponent<ShootUpPlayer> ().ShootBlock = block;
					} else {
						player.GetComponent<ShootUpPlayer> ().target = getBlockAbsPoint( block.blockPosition );
						player.GetComponent<ShootUpPlayer> ().StartMoveing (player.GetComponent<ShootUpPlayer> ().target);
						player.GetComponent<ShootUpPlayer> ().isLinearMove = false;
						player.GetComponent<ShootUpPlayer> ().ShootBlock = null;
					}
				}
			}
		} else if (Input.GetMouseButton (0) && player.GetComponent<ShootUpPlayer> ().isMove == false) {
			// While the press is held and the player is idle, the player keeps moving along
			// visible NORMAL blocks in linear mode.
			Vector2 position = Input.mousePosition;
			Vector2 position2d = (Vector2)Camera.main.ScreenToWorldPoint (position);
			Block block  = GetTapBlock( position2d );
			if (block != null && block.isHide == false && block.BlockType == BlockType.NORMAL) {
				player.GetComponent<ShootUpPlayer> ().target = getBlockAbsPoint( block.blockPosition );
				player.GetComponent<ShootUpPlayer> ().StartMoveing (player.GetComponent<ShootUpPlayer> ().target);
				player.GetComponent<ShootUpPlayer> ().isLinearMove = true;
				player.GetComponent<ShootUpPlayer> ().ShootBlock = null;
			}
		} 

			// With no ammo the scroll speeds up by 1 per second toward 3. One frame's step can
			// pass 3 a little before the check stops it. With ammo it falls back by 1 per second
			// and stops at exactly 1.
			if (numOfLoadedBullets < 1) {
				if (scrollspeed < 3) {
					scrollspeed += 1f * Time.deltaTime;
				}
			} else {
				if (scrollspeed > 1) {
					scrollspeed -= 1f * Time.deltaTime;
					if (scrollspeed < 1) {
						scrollspeed = 1;
					}
				}
			}

		// Any block that has scrolled below destroyArea and whose absolute row is at or past
		// NowBlockMaxPoint triggers GameOver; the first such block stops the loop.
		if (scrollEnable == true) {
			List<Block> tmpBlockList = new List<Block>(blockList);
			foreach (Block aBlock in tmpBlockList) {
				if (aBlock.transform.position.y < destroyArea.transform.position.y) {

					if (getBlockAbsPoint(aBlock.blockPosition).y >= NowBlockMaxPoint) {	// 表示最大ブロックまで来たとき
						GameOver ();
						break;
					}

				}
			}

			// 箱が切れるとき
			int changeGroups = SingletonMonoBehaviour<GameConfigObject>.Instance.blockRepeat - 1;
			// Scroll depth at which the next group gets recycled. It is (NowScrollCount + 2) group
			// heights, 100 px per row, converted with _gamePx.
			Vector2 LinePoint = SingletonMonoBehaviour<GameConfigObject>.Instance._gamePx (new Vector3 (0f, 100 * (SingletonMonoBehaviour<GameConfigObject> .Instance.blockLength * (NowScrollCount + 2)) ));
			float maxGroupPos = 0;
			// blockNode moves to negative y, so the threshold is crossed once its y falls below
			// −LinePoint.y.
			bool isNextStep = (blockNode.transform.localPosition.y < LinePoint.y * -1);
			if (isNextStep) {
				Debug.Log ("1スクロール終了");

				List<Block> tmpNewBlocks = new List<Block> ();

				// Rows below blockLength form the lowest group; those blocks jump to the top
				// group. Every other block drops one group. blockPosition is rebuilt from
				// GroupPosition, and the name is updated to match.
				for (int i = 0; i < blockList.Count; i++) {
					if (blockList [i].blockPosition.y < SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength) {
						if (maxGroupPos < blockList [i].blockPosition.y) {
							maxGroupPos = blockList [i].blockPosition.y; 
						}
						// Example with blockRepeat 3 and blockLength 10: group 0 becomes group 2
						// (rows 20–29), and groups 1 and 2 become 0 and 1.
						blockList [i].Group += SingletonMonoBehaviour<GameConfigObject>.Instance.blockRepeat - 1;
						blockList [i].blockPosition = blockList [i].GroupPosition + new Vector2 (0, blockList [i].Group * SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength);
						blockList [i].gameObject.transform.name = "(" + blockList [i].blockPosition.x + "," + blockList [i].blockPosition.y + ")";
						tmpNewBlocks.Add (blockList [i]);
					} else {
						blockList [i].Group -= 1;
						blockList [i].blockPosition = blockList [i].GroupPosition + new Vector2 (0, blockList [i].Group * SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength);
						blockList [i].gameObject.transform.name = "(" + blockList [i].blockPosition.x + "," + blockList [i].blockPosition.y + ")";
					}
				}

				// ブロックパターンを生成する
				NowScrollCount += 1;
				// The recycled blocks get a new random map, hidden. This runs before
				// NowBlockMinPoint advances, so the absolute row used for the map lookup comes
				// from the old minimum.
				CreateBlocksMap(getRandomMapNumber (), tmpNewBlocks, true);
				// Advancing the minimum by one group keeps the absolute rows of the blocks that
				// moved down unchanged. Example: relative row 15 at minimum 0 becomes relative row
				// 5 at minimum 10, which is still absolute row 15.
				NowBlockMinPoint += SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength;

				foreach (var bl in blockList) {
					bl.Reposition ();
				}
			}
		}
	}

	/// <summary>
	/// Resets the given blocks and assigns each a type drawn from map data. The parameter blockList
	/// hides the field of the same name.
	/// </summary>
	private void CreateBlocksMap(int MapNum, List<Block> blockList, bool isHide,bool isStart = false){
		if (mapDataManager) {
            // The first block's absolute row picks the ground map, so the list must not be empty.
            int blockAbsPointYIndex = (int)getBlockAbsPoint(blockList[0].blockPosition).y;
            List<int> mapData = mapDataManager.getMapData(SingletonMonoBehaviour<MapDataManager>.Instance.LotGroundNumber(blockAbsPointYIndex));
			if( mapData != null ){
				// Integer division, so each 100 absolute rows share one acquire array. Example:
				// rows 0–99 use array 0.
				List<int> tempAcaquire = mapDataManager.getAcquireArray( blockAbsPointYIndex / 100 );
				for (int i = 0; i < blockList.Count; i++) {
					// Blocks beyond the length of the map data are left untouched. Index i maps to
					// column i % 7 and row i / 7 within the group.
					if (i < mapData.Count) {
						Block block = blockList [i];
						block.initBlock ();
						block.setHide (true);
						block.removeExtendObject ();
						int retType = mapDataManager.getLotNumber (mapData [i], tempAcaquire);
						// For the starting build, relative row 0 is forced to NORMAL.
						if (isStart && (int)block.blockPosition.y == 0) {
							block.SetBlockType (BlockType.NORMAL);
						} else {
							block.SetBlockType (retType);
						}
						// The block at absolute row 0 is always shown. The others take the
						// requested hide state.
						if ((int)block.blockPosition.y + NowBlockMinPoint != 0) {
							block.setHide (isHide);
						} else {
							block.setHide (false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Grid to pixel layout: columns are 87 px apart and rows 100 px, with 59 px of margin. Even
	/// columns sit 50 px higher, which gives the hex stagger.
	/// </summary>
	public static Vector2 _BlockPos(int x, int y)
	{
		Vector2 returnPos = new Vector2 ();
		returnPos.x = 4f + 87f * x + 55;
        // Example: (1, 2) gives x = 146 and y = 259, while (2, 2) gives y = 309. The result then
        // passes through _gamePx.
        returnPos.y = 4f + 100f * y + 55 + (x%2 == 0 ? 50 : 0);
		returnPos = SingletonMonoBehaviour<GameConfigObject>.Instance._gamePx (returnPos);
		return returnPos;
	}



	/// <summary>
	/// Int Random.Range excludes the upper bound, so the type is 0–4, or NORMAL for a space.
	/// </summary>
	private void InitBlock(Block bl, bool isSpace = false)
	{
		bl.SetBlockType (isSpace ? BlockType.NORMAL : Random.Range(0,5));
	}


	/// <summary>
	/// Creates one block prefab at grid (x, y), names it after the cell and adds it to blockList.
	/// Only row 0 starts visible.
	/// </summary>
	private Block CreateBlock(int x, int y)
	{
		GameObject blockObject = (GameObject)Instantiate (Resources.Load ("Prefab/Block"));
		// The static isReCreate flag decides which transform the block scrolls with.
		if (isReCreate) {
			blockObject.transform.parent = this.transform;
		} else {
			blockObject.transform.parent = blockNode.transform;
		}

		blockObject.transform.localPosition = _BlockPos (x, y);
		blockObject.transform.name = "(" + x + "," + y + ")";

		Block block = blockObject.GetComponent<Block> ();
		block.blockPosition = new Vector2 (x, y);

		if (y < 1) {
			block.setHide (false);
		} else {
			block.setHide (true);
        }
		blockList.Add (block);

		return block;
	}

	/// <summary>
	/// Adds a single row of seven blocks at row 12.
	/// </summary>
	public void ReCreateBlocks(){
		for (int x = 0; x < 7; x++) {
			for (int y = 12; y < 13; y++) {
				CreateBlock (x, y);
			}
		}
	}

	/// <summary>
	/// Builds blockRepeat groups of blockLength rows × 7 columns. Group 0 is a fixed opening; every
	/// later group is filled from a random map once it is complete.
	/// </summary>
	private void CreateBlocks()
	{
		List<Block> tmpBlocks = new List<Block>();
		for (int i = 0; i < SingletonMonoBehaviour<GameConfigObject>.Instance.blockRepeat; i++) {
			for (int j = 0; j < SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength; j++) {
				for (int k = 0; k < 7; k++) {
					Block tmp_bl = CreateBlock (k, j + SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength * i);
					tmp_bl.Group = i;
					tmp_bl.GroupPosition = new Vector2 (k, j);
					// Blocks from group 1 upward are collected for map filling. Group 0 blocks get
					// their types right here.
					if (j + SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength * i >= SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength) {
						tmpBlocks.Add (tmp_bl);
					} else {
						// Example with blockLength 10: rows 0–7 are NORMAL, rows 8–9 are type 31,
						// and only row 9 stays hidden.
						tmp_bl.SetBlockType (j + SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength * i < SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength -2 ? BlockType.NORMAL : 31);
						tmp_bl.setHide (j + SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength * i > SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength -2  ? true : false);
					}

				}
				// Fires each time 70 blocks (with blockLength 10) from a later group are
				// collected, so each group gets its own random map.
				if (tmpBlocks.Count >= 7 * SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength) {
					CreateBlocksMap (getRandomMapNumber(), tmpBlocks, true, true);
					tmpBlocks.Clear ();
				}

			}
		}

		// The board's starting offset, before the intro easing moves it.
		blockNode.transform.localPosition = new Vector3 (0, 65f, 0);
	}


	/// <summary>
	/// Finds the block whose absolute cell, truncated to ints, matches point. Negative coordinates
	/// return null at once.
	/// </summary>
	public Block GetPositionBlock(Vector2 point)
	{
		if (point.x < 0 || point.y < 0) {
			return null;
		}
		var tmpBlocks = new List<Block> (blockList);
		foreach (Block block in tmpBlocks) {
			Vector2 absPos = getBlockAbsPoint (block.blockPosition);
			if ((int)absPos.x == (int)point.x && (int)absPos.y == (int)point.y) {
				return block;
			}
		}
		return null;
	}
		

	/// <summary>
	/// Returns the first block whose own hit test contains the world point, or null.
	/// </summary>
	public Block GetTapBlock(Vector2 point){
		var tmpBlocks = new List<Block> (blockList);
		foreach (Block block in tmpBlocks) {
			if (block.inside (point)) {
				return block;
			}
		}
		return null;
	}


	/// <summary>
	/// Casts a float roll down to a map index.
	/// </summary>
	public int getRandomMapNumber()
	{
		return (int)Random.Range(0f, (float)mapDataManager.getMapCount());
	}

	/// <summary>
	/// Same value as NowBlockMinPoint.
	/// </summary>
	public int nowUnderPoint()
	{
		return NowBlockMinPoint;
	}


	public Vector2 getBlockAbsPoint(Block block){
		return getBlockAbsPoint (block.blockPosition);
	}



	/// <summary>
	/// Relative to absolute: adds NowBlockMinPoint to y. Example: row 3 at minimum 20 is absolute
	/// row 23.
	/// </summary>
	public Vector2 getBlockAbsPoint(Vector2 vec){
		return new Vector2(0,NowBlockMinPoint) + vec;
	}


	/// <summary>
	/// The reverse of getBlockAbsPoint: subtracts the minimum from y.
	/// </summary>
	public Vector2 getBlockRatPoint(Vector2 vec){
		return vec - new Vector2(0,NowBlockMinPoint);
	}


	/// <summary>
	/// Both type 0 and type 1 add value to the count. Any other type leaves the count as it is but
	/// still restyles the label, toggles the warning and plays the bounce.
	/// </summary>
	public void ChangeNumOfLoadedBullets( int value, int type = 1 ){
		if (type == 0) {
			numOfLoadedBullets = numOfLoadedBullets + value;
		} else if (type == 1) {
			numOfLoadedBullets = numOfLoadedBullets + value;	// 一応分けているけど、弾数を設定する仕組みがゲットしたときプラスなんで、一旦同様に実装
		}

		float scaleSize = 1.5f;

		// 残弾数に応じて色を変えて表示
		UILabel t = LabelBulletHeader.GetComponent<UILabel>();
		if( numOfLoadedBullets > POWERUP_RUSH_ID ){
			t.gradientBottom = new Color(1f, 1f, 0.4f, 1f);
			t.gradientTop = new Color(1f, 1f, 1f, 1f);
		} else if( numOfLoadedBullets > 3 ){
			t.gradientTop = new Color(1f, 0.627451f, 0f, 1f);
			t.gradientBottom = new Color(1f, 1f, 1f, 1f);
			scaleSize = 2.5f;
		} else {
			if( numOfLoadedBullets > 0 ){
				t.gradientTop = new Color(1f, 0.2745098f ,0.03921569f, 1f);
				t.gradientBottom = new Color(1f, 1f, 1f, 1f);
			} else {
				t.gradientTop = new Color(0.627451f, 0.627451f, 0.627451f, 1f);
				t.gradientBottom = new Color(1f, 1f, 1f, 1f);
			}
			// Smaller counts get a larger bounce. Example: 3 rounds give 2.5 + 1.5 × 1 = 4, and 0
			// rounds give 8.5.
			scaleSize = 2.5f + (1.5f * (4 - numOfLoadedBullets));
		}

		// 警告文表示
		if (PanelsObject ["Emergency"] != null) {
			if (numOfLoadedBullets < 5) {
				PanelsObject ["Emergency"].SetActive (true);
			} else {
				PanelsObject ["Emergency"].SetActive (false);
			}
		}

		// バウンドアニメーション
		var tweenScale = LabelBulletHeader.GetComponent<TweenScale> ();
		// Restarts the scale tween from 1 to scaleSize each time, so repeated changes bounce
		// again.
		tweenScale.enabled = true;
		tweenScale.ResetToBeginning ();
		tweenScale.from = new Vector3 (1f, 1f, 1f);
		tweenScale.to = new Vector3 (scaleSize, scaleSize, scaleSize);
		tweenScale.Play (true);
	}




	/// <summary>
	/// アイテムを取得する
	/// </summary>
	/// <param name="id">アイテムID</param>
	public void getDropItem(int id, int value){
		//取得したドロップを数えておく
		if( dropItems.ContainsKey(id) == true ){
			// Adds value to a known id's count. An unknown id is added with price 1.
			dropItems[id].value += value;
		} else {
			dropItems.Add (id, new DropData(value, 1));
		}
		SoundManager.Instance.startSE (41);
	}

	/// <summary>
	/// One entry of dropItems: value is the collected count and price the per-item price.
	/// </summary>
	public class DropData{
		public int value;
		public int price;
		public DropData(int value, int price){
			this.value = value;
			this.price = price;
		}
	}

	/// <summary>
	/// Shows the clear panel and starts a looping pulse on both mission sprites, adding a
	/// TweenScale if one is missing.
	/// </summary>
	public void MissionClear()
	{
		PanelsObject ["mission_clear"].SetActive (true);

		if( missionOrderSpriteHeader != null ){
			TweenScale tweenscale1 = missionOrderSpriteHeader.GetComponent<TweenScale>();
			if( tweenscale1 != null ){
				tweenscale1.enabled = true;
			} else {
				tweenscale1 = missionOrderSpriteHeader.AddComponent<TweenScale>();
			}

			// PingPong loops between from and to every 0.75 s until stopped.
			tweenscale1.from = new Vector3 (0.6f, 0.6f, 1f);
			tweenscale1.to = new Vector3 (0.8f, 0.8f, 1.25f);
			tweenscale1.duration = 0.75f;
			tweenscale1.style = UITweener.Style.PingPong;
			tweenscale1.Play ();
		}

		if( missiomOrderSpriteFooter != null ){
			TweenScale tweenscale1 = missiomOrderSpriteFooter.GetComponent<TweenScale>();
			if( tweenscale1 != null ){
				tweenscale1.enabled = true;
			} else {
				tweenscale1 = missiomOrderSpriteFooter.AddComponent<TweenScale>();
			}
				
			tweenscale1.from = new Vector3 (0.6f, 0.6f, 1f);
			tweenscale1.to = new Vector3 (0.8f, 0.8f, 1.25f);
			tweenscale1.duration = 0.75f;
			tweenscale1.style = UITweener.Style.PingPong;
			tweenscale1.Play ();
		}
	}

	/// <summary>
	/// Rewrites the ammo, distance and mission-count labels. GameStep calls it every frame, and
	/// each label is skipped if unset.
	/// </summary>
	private void PrintLabel()
	{
		// 弾
		if (LabelBulletHeader != null) {
			UILabel bulletHeaderLabel = LabelBulletHeader.GetComponent ("UILabel") as UILabel;
			if( bulletHeaderLabel != null )
				bulletHeaderLabel.text = numOfLoadedBullets.ToString();
		}


		if (LabelDistanceHeader != null) {
			UILabel distanceHeaderLabel = LabelDistanceHeader.GetComponent ("UILabel") as UILabel;
			if( distanceHeaderLabel != null )
				distanceHeaderLabel.text = getNowMile().ToString();
		}

		if (LabelBulletFooter != null) {
			UILabel bulletFooterLabel = LabelBulletFooter.GetComponent ("UILabel") as UILabel;
			if( bulletFooterLabel != null )
				bulletFooterLabel.text = numOfLoadedBullets.ToString();
		}

		if (LabelDistanceFooter != null) {
			UILabel distanceFooterLabel = LabelDistanceFooter.GetComponent ("UILabel") as UILabel;
			if( distanceFooterLabel != null )
				distanceFooterLabel.text = getNowMile().ToString();
		}

		if (LabelNowMissionBlockHeader != null) {
			UILabel nowMissionBlockHeaderLabel = LabelNowMissionBlockHeader.GetComponent ("UILabel") as UILabel;
			if( nowMissionBlockHeaderLabel != null )
				nowMissionBlockHeaderLabel.text = SingletonMonoBehaviour<GameConfigObject>.Instance.missionBlockCount.ToString();
		}

		if (LabelNowMissionBlockFooter != null) {
			UILabel nowMissionBlockFooterLabel = LabelNowMissionBlockFooter.GetComponent ("UILabel") as UILabel;
			if( nowMissionBlockFooterLabel != null )
				nowMissionBlockFooterLabel.text = SingletonMonoBehaviour<GameConfigObject>.Instance.missionBlockCount.ToString();
		}

	}

	// クリアまでにかかる距離を表記する
	private int getNowMile(){
		// Example: with blockLength 10 and NowBlockMaxPoint 50, the distance shown is 50 − 8 = 42.
		return NowBlockMaxPoint - (SingletonMonoBehaviour<GameConfigObject>.Instance.blockLength - 2);
	}


	/// <summary>
	/// Fills the labels and textures that stay fixed for the run, such as the mission goal, text,
	/// reward and block icon.
	/// </summary>
	private void PrintLabelAtOnce()
	{
		if (LabelMissionBlockHeader != null) {
			UILabel text = LabelMissionBlockHeader.GetComponent ("UILabel") as UILabel;
			if( text != null )
				text.text = "/" + SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockCount.ToString();
		}

		if (LabelMissionBlockFooter != null) {
			UILabel text = LabelMissionBlockFooter.GetComponent ("UILabel") as UILabel;
			if( text != null )
				text.text = "/" + SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockCount.ToString();
		}

		if (LabelTitleMissionOrder != null) {
			UILabel text = LabelTitleMissionOrder.GetComponent ("UILabel") as UILabel;
			if( text != null )
				text.text = SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.mission_text;
		}

		if (LabelTitleMissionReward != null) {
			UILabel text = LabelTitleMissionReward.GetComponent ("UILabel") as UILabel;
			if( text != null )
				text.text = SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.reward.ToString();
		}

		if (cardCenterFooter != null && cardRightFooter != null && LabelTitleMissionSprite != null) {
			UITexture missionOrderHeaderTexture = missionOrderSpriteHeader.GetComponent ("UITexture") as UITexture;
			UITexture missionOrderFooterTexture = missiomOrderSpriteFooter.GetComponent ("UITexture") as UITexture;
			UITexture titleMissionTexture = LabelTitleMissionSprite.GetComponent ("UITexture") as UITexture;
			// The icon texture is loaded by the mission's blockType appended to a Resources path.
			missionOrderHeaderTexture.gameObject.GetComponent<UITexture>().mainTexture = Resources.Load<Texture> ("Sprite/block_hex_" + SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockType);
			missionOrderFooterTexture.gameObject.GetComponent<UITexture>().mainTexture = Resources.Load<Texture> ("Sprite/block_hex_" + SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockType);
			titleMissionTexture.gameObject.GetComponent<UITexture>().mainTexture = Resources.Load<Texture> ("Sprite/block_hex_" + SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockType);
		}

	}

	/// <summary>
	/// Skips the rest of the READY countdown and goes straight to GAME.
	/// </summary>
	public void OnShootUpButton()
	{
		if (nowStep == STEP.READY) {
			nowStep = STEP.GAME;
		}
	}

	/// <summary>
	/// Ends the run only during GAME; calls in other steps are ignored.
	/// </summary>
	public void GameOver()
	{
		if (nowStep == STEP.GAME) {
			// With ammo left the run is a failure and goes to END. With ammo spent it counts as
			// complete: the finish effect plays, the player moves to the finish point and the step
			// goes to RETURN.
			if (numOfLoadedBullets > 0) {
				PanelsObject ["gameover"].SetActive (true);
				PanelsObject ["gameover"].GetComponent<GameOverPanel> ().ResetHide (false);
				PanelsObject ["gameover"].GetComponent<GameOverPanel> ().RunHide (true);
				nowStep = STEP.END;
			} else {
				PanelsObject ["mission_complete"].SetActive (true);
				gameFinishEffect.SetActive (true);
				// Reparenting to the finish point stops the player from scrolling with the blocks.
				player.transform.parent = gameFinishPointObject.transform;
				player.transform.localPosition = new Vector2(0,0);
				player.transform.eulerAngles = new Vector3(0,0,0);
				nowStep = STEP.RETURN;
				if (PanelsObject ["Emergency"] != null) {
					if (PanelsObject ["Emergency"].activeSelf) {
						PanelsObject ["Emergency"].SetActive (false);
					}
				}
			}
		}
	}


	/// <summary>
	/// Shows the three equipped card icons in the footer slots. Empty slots leave their texture
	/// unchanged.
	/// </summary>
	private void CardLabel()
	{
		UITexture cardLeftTexture = cardLeftFooter.GetComponent ("UITexture") as UITexture;
		UITexture cardCenterTexture = cardCenterFooter.GetComponent ("UITexture") as UITexture;
		UITexture cardRightTexture = cardRightFooter.GetComponent ("UITexture") as UITexture;
		// An empty slot passes card id 0, which has no icon, so the header keeps its old one.
		header.ChangeCardIcon (CardManager.GetInstanse ().setCards [0] != null ? CardManager.GetInstanse ().setCards [0].cardid : 0, CardManager.GetInstanse ().setCards [1] != null ? CardManager.GetInstanse ().setCards [1].cardid : 0, CardManager.GetInstanse ().setCards [2] != null ? CardManager.GetInstanse ().setCards [2].cardid : 0);
		// Each icon is loaded by card id from Resources.
		if (CardManager.GetInstanse ().setCards [0] != null) {
			cardLeftTexture.mainTexture = Resources.Load<Texture> ("AssetsBundle/card_icon/" + CardManager.GetInstanse ().setCards [0].cardid);
		}
		if (CardManager.GetInstanse ().setCards [1] != null) {
			cardCenterTexture.mainTexture = Resources.Load<Texture> ("AssetsBundle/card_icon/" + CardManager.GetInstanse ().setCards [1].cardid);
		}
		if (CardManager.GetInstanse ().setCards [2] != null) {
			cardRightTexture.mainTexture = Resources.Load<Texture> ("AssetsBundle/card_icon/" + CardManager.GetInstanse ().setCards [2].cardid);
		}
	}

	/// <summary>
	/// Passes the power-up request to the player component.
	/// </summary>
	public void setPowerUp(int id, bool infinity = false, int blockid = 0) {
		player.GetComponent<ShootUpPlayer>().setPowerUpItem(id, infinity, blockid);
	}

	/// <summary>
	/// Asks the player component whether the given power-up is active.
	/// </summary>
	public bool isPlayerPowerUp(int id) {
		return player.GetComponent<ShootUpPlayer>().isPowerUp(id);
	}

	/// <summary>
	/// Collects the blocks that exist in the hex range as a list, dropping the nulls that
	/// getRangeBlock yields for empty cells.
	/// </summary>
	public List<Block> getRangeBlocks(Vector2 point, int range)
	{

		List<Block> retBlocks = new List<Block>();
		foreach(Block bl in getRangeBlock(point, range)){
			if (bl != null) {
				retBlocks.Add(bl);
			}
		}
		return retBlocks;
	}

	/// <summary>
	/// Lazily walks every cell within range hex steps of point, including point itself. It yields
	/// the block there, or null where none exists. Columns are clamped to 0–6.
	/// </summary>
	public IEnumerable<Block> getRangeBlock(Vector2 point, int range)
	{
		Vector2 spos = new Vector2(0,0);
		Block bl = null;
		// Odd columns sit half a row lower (see _BlockPos), so their row bounds shift by 0.5.
		float reviseValue = (Mathf.FloorToInt(ShootUpPlayer._fint(point.x)) % 2 == 0) ? 0 : 0.5f;
		int minX = range * -1;
		int maxX = range;
		// Clamps the column span to the board. Example: point.x 1 with range 3 gives minX −3; 1 −
		// 3 = −2, so minX becomes −1 and the walk starts at column 0.
		if ((int)point.x + minX < 0) {
			minX -= (int)point.x + minX;
		}
		if ((int)point.x + maxX > 6) {
			maxX -= (int)point.x + maxX - 6;
		}
		for (int x = minX;x <= maxX; x++) {
			// The row span shrinks by half a row per column step. Casting to int truncates toward
			// zero. Example: even point.x with range 1 gives rows −1..1 in its own column and 0..1
			// in the columns on each side, which is 7 cells.
			int minY = (int)(Mathf.Abs (x) * 0.5f - reviseValue - range);
			int maxY = (int)(range - Mathf.Abs (x) * 0.5f + 0.5f - reviseValue);
			for (int y = minY;y <= maxY; y++) {
				spos = point + new Vector2 (x, y);
				bl = GetPositionBlock (spos);
				if( bl != null && ShootUpPlayer._fint(spos.x) < 7){
					yield return bl;
				} else {
					// Yielding null keeps one step per cell, which radarSearchBlock relies on.
					yield return null;
				}
			}
		}
	}

	/// <summary>
	/// A coroutine: when radar is on, it makes the blocks around the player transparent, one cell
	/// per frame.
	/// </summary>
	public IEnumerator radarSearchBlock()
	{
		if (radarSearch == true) {
			Vector2 point = player.GetComponent<ShootUpPlayer> ().playerPosition;
			foreach (Block block in getRangeBlock (point, RADAR_SEARCH_RANGE)) {
				if (block != null) {
					block.imageSpriteTransparent ();
				}
				// Runs every cell, so empty cells also take one frame.
				yield return null;
			}
		}
	}
}
