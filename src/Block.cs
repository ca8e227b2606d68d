/*
 * Drives one map block: its type code, HP, hidden or revealed state, and what happens when it
 * breaks. zibaku is the damage entry point. On a break it spawns explosion, effect and drop
 * prefabs chosen by BlockType, updates the mission counter and bullet count, and then calls
 * SetBlockType(0) to turn the cell into an empty one. SetBlockType derives HP, physics layer,
 * breakType and sprite from a type code, stores it and then calls setHide, which refreshes the
 * visible sprites from that stored code. Coordinates go through ShootUpManager conversions, and
 * drops stay parented under the block in extendObjects until removeExtendObject destroys them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BlockType keeps the kind in its last two digits; codes of 100 and above carry a category in the
/// hundreds digit that zibaku applies once on break and then strips, e.g. 241 fires a bomb and then
/// continues as 41.
/// </summary>
public class Block : MonoBehaviour
{
	/// <summary>
	/// Assigned by SetBlockType from the type code; zibaku reads NOBREAK to skip HP loss and DROP
	/// to spawn a Drop item on break.
	/// </summary>
	public enum BreakType
	{
		NONE,
		BOMB,
		REPAIR,
		DROP,
		NOBREAK,
	}
	
	/// <summary>
	/// Passed to ShootUpManager.getBlockAbsPoint to get the absolute cell, and returned by the
	/// neighbour queries below.
	/// </summary>
	public Vector2 blockPosition;	// ブロックのマップ座標(0=-6)
	/// <summary>
	/// zibaku breaks the block once this falls below 1; SetBlockType resets it per type, to 0 for
	/// empty cells.
	/// </summary>
	public int HP = 1;				// ブロックの耐久力
	public GameObject imageSprite;	// 表に表示するスプライト
	public GameObject hideSprite;	// 隠れた時に表示するスプライト
	public GameObject hibiSprite;	// ひび割れスプライト
	public bool isHide;				// 隠れているかどうか
	public BreakType breakType;		// 壊れた時の挙動
	
	public int blockScore;			// 報酬点

	public bool isDone;				// 完了したならtrue
	/// <summary>
	/// Each Drop spawned on break is parented under this block and listed here so
	/// removeExtendObject can destroy them together.
	/// </summary>
	public List<GameObject> extendObjects = new List<GameObject>();		// 付随してしまった物体(ドロップアイテムとか)
	public int Group;				// 消滅時に同時消滅するブロックのID
	public Vector2 GroupPosition;	// 消滅時に同時消滅させるブロックの座標
	/// <summary>
	/// -1 until SetBlockType runs; 0 is the empty cell every broken block becomes, and setHide
	/// treats it specially.
	/// </summary>
	public int BlockType = -1;
	/// <summary>
	/// Three-state cache for isTransparentBlock: -1 not yet computed, 0 no, 1 yes; initBlock resets
	/// it so the next check re-reads BlockType.
	/// </summary>
	private int isTransparent = -1;	// 透過ブロックかどうか
	/// <summary>
	/// Saved just before imageSpriteTransparent starts its alpha tween so that initBlock can
	/// restore the cover's colour.
	/// </summary>
	private Color hideSpriteMaterialColor = Color.white;	// 元々のアルファ値
	
	/// <summary>
	/// Undoes imageSpriteTransparent: removes any iTween on the cover sprite and restores its saved
	/// colour.
	/// </summary>
	public void initBlock() {
		isTransparent = -1;
		if(hideSprite != null) {
			iTween sprite_tween = hideSprite.GetComponent<iTween>();
			if(sprite_tween != null) {
				Destroy(sprite_tween);
			}
			hideSprite.GetComponent<SpriteRenderer>().material.color = hideSpriteMaterialColor;
		}
	}

	/// <summary>
	/// Shows the cover or the image sprite. On reveal it may also add an open effect, raise the
	/// manager's highest revealed row, and set the crack sprite.
	/// </summary>
	public void setHide(bool value, bool bleak = false){
		
		isHide = value;
		hideSprite.SetActive(isHide);
		imageSprite.SetActive(!isHide);
		
		if (!isHide){
			// Empty cells show the OpenExp effect; their image stays hidden, except with bleak,
			// where it stays visible for one second via BleakEffect.
			if(BlockType==0){
				GameObject wakuEffect = null;
				wakuEffect = (GameObject)Instantiate (Resources.Load ("Prefab/OpenExp"));
				
				if (bleak){
					imageSprite.SetActive (true);
					StartCoroutine(BleakEffect (imageSprite));
				}
				else {
					imageSprite.SetActive (false);
				}
				
				if(wakuEffect){
					wakuEffect.transform.parent = transform;
					wakuEffect.transform.localPosition = new Vector2(0, 0);
					wakuEffect.GetComponent<ExplosionStarter>().blockPositon = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(blockPosition);
				}
				
			}
			// Keeps NowBlockMaxPoint as the highest absolute row revealed so far, e.g. a value of
			// 5 becomes 7 when a block on row 7 is revealed.
			if (SingletonMonoBehaviour<ShootUpManager>.Instance.NowBlockMaxPoint < (int)SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(this).y){
				SingletonMonoBehaviour<ShootUpManager>.Instance.NowBlockMaxPoint = (int)SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(this).y;
			}
			if (hibiSprite){
				// The crack sprite shows only while more than one HP is left.
				if (HP > 1){
					hibiSprite.SetActive(true);
				}
				else {
					hibiSprite.SetActive(false);
				}
			}
		}else{
			if(hibiSprite){
				hibiSprite.SetActive(false);
			}
		}
	}
	
	// Use this for initialization
	void Start(){}
	
	// Update is called once per frame
	void Update(){}

	// 割れるかどうか
	// 割れる時はtrue
	public bool zibaku(bool bleak = false , int dmg = 1){
		// NOBREAK blocks lose no HP. A dmg of -1 is an instant kill that sets HP to 0; otherwise
		// dmg is subtracted, e.g. HP 2 hit for 1 leaves 1, so the method returns false.
		if (breakType != BreakType.NOBREAK){
			if (dmg == -1) {
				HP = 0;
			}else {
				HP -= dmg;
			}
		}
		// 割れたなら
		if (HP < 1)
		{
			GameObject efect = null;
			GameObject Bomb = null;
			int rocketbullet = 0;

			// Applies the hundreds-digit category: 2 and 4 add a radius-1 bomb, 3 and 4 load three
			// bullets, and 1 grants the power-up named by the last two digits. dmg -1 forces the
			// bomb for any type.
			if((BlockType >= 100) || dmg == -1) {
				int type = BlockType/100;
				if((type == 2) || (type == 4) || (dmg == -1)){
					Bomb = (GameObject)Instantiate(Resources.Load("Prefab/BombExp"));
					Bomb.transform.parent = transform;
					Bomb.transform.localPosition = new Vector2(0, 0);
					Bomb.GetComponent<ExplosionStarter>().blockPositon = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(blockPosition);
					Bomb.GetComponent<ExplosionStarter>().length = 1;
					Bomb.GetComponent<ExplosionStarter>().parentID = BlockType;
					efect = (GameObject)Instantiate(Resources.Load("Prefab/BomEffect"));
					efect.transform.parent = transform;
					efect.transform.localPosition = new Vector2(0, 0);
					// サウンドマネージャーにアクセス
					SingletonMonoBehaviour<SoundManager>.Instance.startSE(5);
				}
				if((type == 3) || (type == 4)) {
					efect = (GameObject)Instantiate(Resources.Load("Prefab/BulletUp"));
					efect.transform.parent = transform;
					efect.transform.localPosition = new Vector2(0, 0);
					SingletonMonoBehaviour<ShootUpManager>.Instance.ChangeNumOfLoadedBullets(3);
					SingletonMonoBehaviour<SoundManager>.Instance.startSE(24);
				}
				if(type == 1) {
					SingletonMonoBehaviour<ShootUpManager>.Instance.setPowerUp(BlockType%100, false, BlockType%100);
				}
				// Strips the category so that the mission check and the switch below see only the
				// base code.
				BlockType = BlockType%100;
			}

			bool isExtended = false;
			// Each id that isRashUp returns gets an immediate drop; any non-empty result sets
			// isExtended, which suppresses the normal DROP item and the extra drops below.
			int[] autoCollect = SingletonMonoBehaviour<ShootUpManager>.Instance.player.GetComponent<ShootUpPlayer>().isRashUp();
			if(autoCollect.Length > 0) {
				foreach(int id in autoCollect) {
					DropItemForBlockId(id);
					isExtended = true;
				}
			}

			// Counts broken blocks of the mission's type, capped at blockCount, so MissionClear
			// fires exactly once. For example, with blockCount 3 the third break clears the
			// mission and later breaks change nothing.
			if(SingletonMonoBehaviour<GameConfigObject>.Instance.missionData != null) {
				if(BlockType == SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockType) {
					if(SingletonMonoBehaviour<GameConfigObject>.Instance.missionBlockCount < SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockCount) {
						SingletonMonoBehaviour<GameConfigObject>.Instance.missionBlockCount ++;
						if(SingletonMonoBehaviour<GameConfigObject>.Instance.missionBlockCount >= SingletonMonoBehaviour<GameConfigObject>.Instance.missionData.blockCount) {
							SingletonMonoBehaviour<ShootUpManager>.Instance.MissionClear();
						}
					}
				}
			}
			// Keeps the code from before the 44 reroll, so that the dropExtend lookup and the
			// extra-drop switch still see 44.
			int BlockType_before = BlockType;
			// Type 44 becomes one of 40, 41, 42, 43 or 45 at random and is forced to DROP, so the
			// switch and the drop below treat it as that item.
			if(BlockType == 44) {
				int[] randBlocks = new int[]{40, 41, 42, 43, 45};
				int newBlockType = randBlocks[Random.Range(0, randBlocks.Length)];
				BlockType = newBlockType;
				breakType = BreakType.DROP;
				efect = (GameObject)Instantiate(Resources.Load("Prefab/Effect/CapsuleEffect"));
				efect.transform.parent = transform;
				efect.transform.localPosition = new Vector2(0, 0);
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(26);
			}
			// Picks the effect, explosion and sound by base type; every case assigns efect, which
			// the parenting after the switch relies on.
			switch(BlockType)
			{
			    // Radius-1 bomb; with bleak the explosion shakes for 2.
			    case 35: case 3:
				Bomb = (GameObject)Instantiate (Resources.Load("Prefab/BombExp"));
				Bomb.transform.parent = transform;
				Bomb.transform.localPosition = new Vector2(0,0);
				if (bleak){
					Bomb.GetComponent<Explosion>().shakeTime = 2;
				}
				Bomb.GetComponent<ExplosionStarter>().blockPositon = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(blockPosition);
				Bomb.GetComponent<ExplosionStarter>().length = 1;
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(5);
	            efect = (GameObject)Instantiate (Resources.Load("Prefab/BomEffect"));
	            break;
				case 33: case 5: case 6:
	            // A line explosion: 33 has length 3, 6 has length 7 after a 1.75 delay, and 5
	            // keeps the prefab's length but gets a random rotation.
	            Bomb = (GameObject)Instantiate (Resources.Load("Prefab/StraightExp"));
				Bomb.transform.parent = transform;
				Bomb.transform.localPosition = new Vector2(0,0);
				Bomb.GetComponent<ExplosionStarter>().blockPositon = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(blockPosition);
				if(BlockType == 5){
					int randint = Random.Range(1, 7);
					Vector3 rotationVector3 = Bomb.transform.eulerAngles;
					// randint is 1 to 6, so the turn is 360, 180, 120, 90, 72 or 60 degrees; a full
					// turn leaves the beam angle unchanged.
					Bomb.transform.eulerAngles = rotationVector3 + new Vector3(0, 0, 360f / randint);
					efect = (GameObject)Instantiate (Resources.Load("Prefab/LightningEffect"));
					rotationVector3 = efect.transform.eulerAngles;
					efect.transform.eulerAngles = rotationVector3 + new Vector3(0, 0, 360f / randint);
				}else if(BlockType == 33) {
					Bomb.GetComponent<ExplosionStarter>().length = 3;
					efect = (GameObject)Instantiate (Resources.Load("Prefab/BeamEffect"));
					// サウンドマネージャーにアクセス
					SingletonMonoBehaviour<SoundManager>.Instance.startSE(22);
				}else if(BlockType == 6) {
					Bomb.GetComponent<ExplosionStarter>().length = 7;
					Bomb.GetComponent<ExplosionStarter>().delay = 1.75f;
					efect = (GameObject)Instantiate (Resources.Load("Prefab/SosEffect_2"));
					// サウンドマネージャーにアクセス
					SingletonMonoBehaviour<SoundManager>.Instance.startSE(27);
				}
				break;
				
				case 34:
				// Large bomb with length 4 that goes off after a 0.5 delay.
				Bomb = (GameObject)Instantiate (Resources.Load("Prefab/BombExp"));
				Bomb.transform.parent = transform;
				Bomb.transform.localPosition = new Vector2(0, 0);
				Bomb.GetComponent<ExplosionStarter>().blockPositon = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(blockPosition);
				Bomb.GetComponent<ExplosionStarter>().length = 4;
				Bomb.GetComponent<ExplosionStarter>().explodeDelay = 0.5f;
				efect = (GameObject)Instantiate (Resources.Load("Prefab/SuperBombEffect"));
				// サウンドマネージャースーパーボム！
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(21);
	            break;

			    case 4:
	            efect = (GameObject)Instantiate (Resources.Load("Prefab/Effect/BulletUpEffect"));
	            // Bullets to load on this break; dropExtend may add more below, e.g. 3 + 2 loads 5
	            // and shows the label "+5".
	            rocketbullet += 3;
	            break;

	            case 20:
	            efect = (GameObject)Instantiate (Resources.Load("Prefab/BBardEffect"));
	            break;
	            
	            case 31: case 32:
	            efect =(GameObject)Instantiate (Resources.Load("Prefab/DustBreakEffect"));
				// サウンドマネージャーにアクセス
				if(BlockType == 31) {
					SingletonMonoBehaviour<SoundManager>.Instance.startSE(20);
				}else if(BlockType == 32) {
					SingletonMonoBehaviour<SoundManager>.Instance.startSE(23);
				}
	            break;

				case 40: case 240: case 340:
		        efect =(GameObject)Instantiate (Resources.Load("Prefab/SilverStarEffect"));
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(20);
				break;
				case 41: case 241: case 341:
		        efect =(GameObject)Instantiate (Resources.Load("Prefab/GoldStarEffect"));
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(20);
				break;
				case 42: case 242: case 342:
		        efect =(GameObject)Instantiate (Resources.Load("Prefab/EmelEffect"));
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(20);
				break;
				case 43: case 243: case 343:
		        efect =(GameObject)Instantiate (Resources.Load("Prefab/RubyEffect"));
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(20);
				break;
				case 45: case 245: case 345:
		        efect =(GameObject)Instantiate (Resources.Load("Prefab/CrystalEffect"));
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(20);
				break;

				case 60:
				// Grants the magnet power-up when broken.
				efect = (GameObject)Instantiate (Resources.Load("Prefab/Effect/GetMagnetEffect"));
				SingletonMonoBehaviour<ShootUpManager>.Instance.setPowerUp(ShootUpManager.POWERUP_MAGNET_ID);
				// サウンドマネージャーにアクセス
				SingletonMonoBehaviour<SoundManager>.Instance.startSE(20);
				break;

			    default:
				// Plain blocks: bleak selects BreakBEffect, otherwise BreakCEffect.
				if (!bleak){
			        efect =(GameObject)Instantiate (Resources.Load("Prefab/BreakCEffect"));
				}
				else{
					efect =(GameObject)Instantiate (Resources.Load("Prefab/BreakBEffect"));
				}
				break;
			}
			
			efect.transform.parent =gameObject.transform;
			efect.transform.localPosition = new Vector2(0, 0);
			// The per-type value from MapDataManager means different things by original type: a
			// percent chance of one extra drop for items 40–45, a count of random extra drops for
			// 44, extra explosion length for 33–35, and extra bullets for 4. For example, 30 on a
			// 41 drops another gold star when Random.Range(0,100) is below 30.
			int dropExtend = SingletonMonoBehaviour<MapDataManager>.Instance.getDropExtend(BlockType_before);
			if(dropExtend > 0) {
				switch(BlockType_before) {
					case 40: case 41: case 42: case 43: case 45:
					if(!isExtended) {
						int rand = Random.Range(0, 100);
						if(rand < dropExtend) {
							DropItemForBlockId(BlockType_before);
						}
					}
					break;
					case 44:
					if(!isExtended) {
						for(int i=0; i<dropExtend; i++) {
							int[] randBlocks = new int[]{40, 41, 42, 43, 45};
							int newBlockType = randBlocks[Random.Range(0, randBlocks.Length)];
							DropItemForBlockId(newBlockType);
						}
					}
					break;
					case 33: case 34: case 35:
					// Lengthens the explosion set in the switch, e.g. a 34 with dropExtend 2
					// reaches length 6.
					if(Bomb) {
						ExplosionStarter starter = Bomb.GetComponent<ExplosionStarter>();
						if(starter) {
							starter.length += dropExtend;
						}
					}
					break;
					case 4:
					rocketbullet += dropExtend;
					break;
				}
			}
			if(rocketbullet > 0) {
				SingletonMonoBehaviour<ShootUpManager>.Instance.ChangeNumOfLoadedBullets(rocketbullet);
				FollowUI.CreateLabel(efect, "+"+rocketbullet.ToString(), 1.0f);
			}
			// Spawns a Drop carrying the base type and moves the break effect under it so the
			// effect follows the drop. When auto-collect has already dropped items, the effect is
			// destroyed instead.
			if(breakType == BreakType.DROP) {
				if(!isExtended) {
					GameObject drop = (GameObject)Instantiate (Resources.Load("Prefab/Drop"));
					DropItem dropscript = drop.GetComponent<DropItem>();
					dropscript.dropid = BlockType;
					dropscript.value = 1;
					drop.transform.parent = gameObject.transform;
					drop.transform.localPosition = new Vector2(0, 0);
					efect.transform.parent = drop.transform;
					efect.transform.localPosition = new Vector2(0, 0);
					extendObjects.Add(drop);
				}else {
					Destroy(efect);
				}
			}
			// Turns the cell empty: HP 0, HideBlock layer and sprite 0. If revealed, setHide then
			// plays the OpenExp effect.
			SetBlockType(0, false);
			return true;
		}
		
		// A hit that did not break the block only shows a knock effect.
		GameObject knock = null;
		knock = (GameObject)Instantiate (Resources.Load("Prefab/KnockEffect"));
		knock.transform.parent = transform;
		knock.transform.localPosition = new Vector2(0, 0);

		if (breakType != BreakType.NOBREAK){
			if (hibiSprite){
				if (HP < 1){
					hibiSprite.SetActive(true);
				}
				else {
					hibiSprite.SetActive(false);
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Only ids 40–43 and 45 produce anything; each drop gets a random offset of up to 0.25 so that
	/// several drops don't stack exactly.
	/// </summary>
	private void DropItemForBlockId(int blockId) {
		GameObject efect = null;
		switch(blockId)
		{
			case 40:
			efect =(GameObject)Instantiate (Resources.Load("Prefab/SilverStarEffect"));
			break;
			case 41:
			efect =(GameObject)Instantiate (Resources.Load("Prefab/GoldStarEffect"));
			break;
			case 42:
			efect =(GameObject)Instantiate (Resources.Load("Prefab/EmelEffect"));
			break;
			case 43:
			efect =(GameObject)Instantiate (Resources.Load("Prefab/RubyEffect"));
			break;
			case 45:
			efect =(GameObject)Instantiate (Resources.Load("Prefab/CrystalEffect"));
			break;
			default:
			break;
		}
		if(efect != null) {
			efect.transform.parent = gameObject.transform;
			efect.transform.localPosition = new Vector2(0, 0);
			
			GameObject drop = (GameObject)Instantiate (Resources.Load("Prefab/Drop"));
			DropItem dropscript = drop.GetComponent<DropItem>();
			dropscript.dropid = blockId;
			dropscript.value = 1;
			drop.transform.parent = gameObject.transform;
			drop.transform.localPosition = new Vector2(Random.Range(-0.25f, 0.25f), Random.Range(-0.25f, 0.25f));
			efect.transform.parent = drop.transform;
			efect.transform.localPosition = new Vector2(0, 0);
			extendObjects.Add(drop);
		}
	}

	/// <summary>
	/// The null check skips drops that Unity has already destroyed; the list is emptied afterwards
	/// so no stale entries remain.
	/// </summary>
	public void removeExtendObject() {
		foreach(var obj in extendObjects) {
			if(obj) {
				Destroy(obj);
			}
		}
		extendObjects.Clear();
	}

	// 復活時に呼ばれる
	public void hukkatu(){
		// Restores the block as type 1: a plain block with 1 HP on the Block layer.
		SetBlockType(1, false);
	}

	// ブロックの下にあるブロックの座標を得る
	// そのブロックが存在しない場合は(-1,-1)
	public Vector2 getUnderPos()
	{
		// Own collider is off during the cast so the ray can't hit this block. An adjacent hit
		// (gap ≤ 1) leaves (-1,-1), a gap of 2–3 gives the cell just above the hit, and a larger
		// gap or no hit gives three rows below this block. For example, at y 10 with a hit at y 7
		// the result is (hit x, 8).
		Vector2 underBlock = new Vector2(-1, -1);
		
		// まずは自分のColliderを切る
		gameObject.collider2D.enabled = false;
		
		Vector2 blockPos = gameObject.transform.position;
		
		int blockLayerMask = 1 << LayerMask.NameToLayer("Block");
		RaycastHit2D hit = Physics2D.Raycast(blockPos, new Vector3(0, -1, 0), Mathf.Infinity, blockLayerMask);
		Debug.Log("無駄無駄無駄ッ");
		if(hit){
			Block hitB = hit.collider.gameObject.GetComponent<Block>();
			if(hitB) {
				Debug.Log("あたった" + hitB.blockPosition);
				int diff = (int) Mathf.Abs(hitB.blockPosition.y - blockPosition.y);
				if(diff > 1) {
					if(diff < 4) {
						underBlock = hitB.blockPosition + new Vector2(0, 1);
					}else {
						underBlock = new Vector2(blockPosition.x, blockPosition.y - 3);
					}
				}
			}
		}else{
			Debug.Log("すかした");
			underBlock = new Vector2(blockPosition.x,blockPosition.y - 3);
		}
		
		// 自分のColliderを戻す
		gameObject.collider2D.enabled = true;
		
		return underBlock;
	}
	
	// ブロックの横にあるブロックの座標を得る
	// そのブロックが存在しない場合は(-1,-1)
	public Vector2 getNearBlockPos(int playerXDirection = 1 , int playerYDirection = 1)
	{
		Debug.Log("BlockPosition:X=" + blockPosition.x.ToString());
		Debug.Log("BlockPosition:Y=" + blockPosition.y.ToString());
		Vector2 nearBlockPos = new Vector2(-1, -1);
		// Tries the six offsets from ShootUpPlayer.relativePath for this column, sign-flipped by
		// the player's direction. The first neighbour that is revealed and empty decides the
		// result, and (-1,-1) means none qualified.
		Vector2 nowBlockPos = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(blockPosition);
		for(int i=0;i<6;i++){
			Vector2 relativePos = (ShootUpPlayer.relativePath ((int)nowBlockPos.x ,false)[i]);
			Vector2 playerRelativePos;
			playerRelativePos = new Vector2(relativePos.x * playerXDirection, relativePos.y * playerYDirection);
			Vector2 nearPos = nowBlockPos + playerRelativePos;
			Block nearBlock;
			nearBlock = getPosBlock(nearPos);
			if (nearBlock !=null)
			{
					if (!nearBlock.isHide && nearBlock.BlockType ==0)
					{
						Vector2 playerPos = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockRatPoint(SingletonMonoBehaviour<ShootUpManager>.Instance.player.GetComponent<ShootUpPlayer>().playerPosition);
						if ((int)nearBlock.blockPosition.x == (int)playerPos.x && (int)nearBlock.blockPosition.y == (int)playerPos.y)
						{
							return nearBlock.blockPosition;
						}
						else 
						{
								// Walks up to two more cells the same mirrored way through open,
								// revealed empty cells, returning the player's cell if reached, else
								// the last open cell; both as relative positions.
								for (int j=0;j<2;j++)
								{
									// The offsets are looked up again for each new column, since
									// relativePath takes the column as input.
									relativePos = ShootUpPlayer.relativePath ((int)nearPos.x,false)[i];
									nearPos += new Vector2(relativePos.x * playerXDirection, relativePos.y * playerYDirection);
									Vector2 nearRatPos = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockRatPoint(nearPos);
									if ((int)nearPos.y==(int)nowBlockPos.y)
									{
										break;
									}
									else if((int)nearRatPos.x == (int)playerPos.x && (int)nearRatPos.y == (int)playerPos.y)
									{
										return nearRatPos;
									}
									else 
									{
										Block tmpBlock = getPosBlock(nearPos);
										if (tmpBlock !=null)
										{
											if (!tmpBlock.isHide && tmpBlock.BlockType ==0)
											{
												nearBlock = tmpBlock;
											}
											else 
											{
												break;
											}
										}
										else
										{
											break;
										}
									}
										
									
								}
								return nearBlock.blockPosition;
						}
					}
			}
		}
		return nearBlockPos;
	}	
	
	Block getPosBlock(Vector2 pos)
	{
		return SingletonMonoBehaviour<ShootUpManager>.Instance.GetPositionBlock (pos);
	}
	
	// ブロックの絶対位置でブロックを再配置する
	public void Reposition()
	{
		// Converts map coordinates to absolute cell coordinates and then to a local position
		// through ShootUpManager._BlockPos.
		Vector3 absPoint = SingletonMonoBehaviour<ShootUpManager>.Instance.getBlockAbsPoint(blockPosition);
		gameObject.transform.localPosition = ShootUpManager._BlockPos((int)absPoint.x, (int)absPoint.y);
	}
	

	public void SetBlockType(int type , bool bleak = false){
		// breakType is reset first so that cases which don't set it end as NONE. The switch uses
		// only the last two digits, and unknown codes fall to default as plain 1-HP blocks. For
		// example, 242 gives HP 2 and DROP, while its sprite still loads as block_hex_242.
		breakType = BreakType.NONE;
		
		switch (type % 100){
		case 0:
			HP = 0;
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			// Bullets only hit blocks on the Block layer, so empty cells on HideBlock let them
			// pass.
			gameObject.layer = LayerMask.NameToLayer("HideBlock");
			break;
		case 1: case 31: default:
			HP = 1;	
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			break;
		case 2: case 32:
			HP = 2;
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			break;
		case 3: case 33: case 6:
			HP = 1;	
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			breakType = BreakType.BOMB;
			break;
	    case 4:
            HP = 1;
            imageSprite.SetActive(true);
            gameObject.layer = LayerMask.NameToLayer("Block");
            breakType = BreakType.REPAIR;
			break;
        case 5:
            HP = 1;
            imageSprite.SetActive(true);
            hibiSprite.SetActive(false);
            gameObject.layer = LayerMask.NameToLayer("Block");
            breakType = BreakType.BOMB;
			break;

		case 34:
			HP = 1;
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			breakType = BreakType.BOMB;
			break;
		case 20: case 40: case 41:
			HP = 1;
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			breakType = BreakType.DROP;
			break;
		case 21: case 23: case 42: case 43: case 45:
			HP = 2;
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			breakType	 = BreakType.DROP;
			break;
			
		case 60:
			HP = 1;
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			breakType = BreakType.NONE;
			break;

		case 63:
			HP = 1;
			imageSprite.SetActive(true);
			hibiSprite.SetActive(false);
			gameObject.layer = LayerMask.NameToLayer("Block");
			breakType = BreakType.NOBREAK;
			break;
	}
		
		// With bleak, the sprite and crack state are left as they are.
		if (!bleak){
			imageSprite.GetComponent<SpriteRenderer>().sprite = LoadSprite(type);
			if (hibiSprite){
				if (HP > 1){
					hibiSprite.SetActive(true);
				}
				else {
					hibiSprite.SetActive(false);
				}
			}
		}
		
		// Must be stored before setHide, which decides the empty-cell behaviour from BlockType.
		BlockType = type;
		setHide(isHide,bleak);
	}
	
	public int GetBlockType(){
		return BlockType;
	}
	
	//押した座標がブロックに当たっているか判定
	public bool inside(Vector2 point)
	{
		//自分のColliderをONにする
		GetComponent<BoxCollider2D>().enabled = true;
		
		//自分のColliderの中に存在してるなら
		if (GetComponent<BoxCollider2D>().OverlapPoint(point))
		{
			// The collider ends disabled on both paths, so it is on only during this overlap test.
			GetComponent<BoxCollider2D>().enabled = false;
			return true;
		}
		
		GetComponent<BoxCollider2D>().enabled = false;
		return false;
	}
	
	/// <summary>
	/// Loads by the full code, hundreds digit included; Resources.Load returns null when no such
	/// sprite exists.
	/// </summary>
	public Sprite LoadSprite(int num)
	{
		return UnityEngine.Resources.Load<Sprite>("Sprite/block_hex_" + num);
	}
	
	/// <summary>
	/// Hides the given object after one second.
	/// </summary>
	IEnumerator BleakEffect(GameObject effect){
		yield return new WaitForSeconds (1);
		effect.SetActive (false);
	}
	
	/// <summary>
	/// After 2 seconds spawns a line explosion and stretches its collider to four block heights,
	/// with the centre moved to half that height so it extends out from this block.
	/// </summary>
	IEnumerator Reinforcements()
	{
		yield return new WaitForSeconds(2);
		GameObject Bomb = (GameObject)Instantiate (Resources.Load("Prefab/StraightExp"));
		
		Bomb.transform.parent = this.transform;
		Bomb.transform.localPosition = new Vector2(0, 0);
		
		Vector2 exp_size = Bomb.GetComponent<BoxCollider2D>().size;
		Vector2 exp_centar = Bomb.GetComponent<BoxCollider2D>().center;
		
		exp_size.y = Explosion._blockColSize(4);
		exp_centar.y = Explosion._blockColSize(4) / 2;
		
		Bomb.GetComponent<BoxCollider2D>().size = exp_size;
		Bomb.GetComponent<BoxCollider2D>().center = exp_centar;
	}

	/// <summary>
	/// Base types 3, 5, 6, 33 and 34 count as transparent; the answer is computed once and cached
	/// in isTransparent.
	/// </summary>
	private bool isTransparentBlock() {
		if(isTransparent == -1) {
			isTransparent = 0;
			int type = BlockType % 100;
			switch(type)
			{
			    case 3: case 5: case 6: case 33: case 34:
				isTransparent = 1;
				break;
			}
		}
		return isTransparent == 1;
	}

	/// <summary>
	/// For a hidden transparent block, shows the image and pulses the cover's alpha to 0.5 and back
	/// every second, so the image shows through. The running-tween check keeps repeated calls from
	/// stacking tweens, and initBlock restores the colour saved here.
	/// </summary>
	public void imageSpriteTransparent() {
		if(isHide && isTransparentBlock()) {
			iTween tween = hideSprite.GetComponent<iTween>();
			if(! tween || ! tween.isRunning) {
				Debug.Log("Radar Hit!");
				imageSprite.SetActive(true);
				hideSpriteMaterialColor = hideSprite.GetComponent<SpriteRenderer>().material.color;
				iTween.ColorTo(hideSprite, iTween.Hash("a",0.5f,"time",1.0f,"looptype",iTween.LoopType.pingPong));
			}
		}
	}
}
