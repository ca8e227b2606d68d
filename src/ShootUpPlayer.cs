/*
 * Moves the player's piece across a column-offset grid and manages its timed power-ups.
 * StartMoveing launches the Moveing coroutine, which runs MoveNodeCheck step by step as an
 * A*-style search and leaves the route in rootNodes. Update then calls movePlayerUnit whenever no
 * iTween is running, and each tween's oncomplete calls it again; each call takes one straight run
 * off rootNodes, until the route is empty and the manager is asked to shoot ShootBlock. Every
 * search shares the moveNodes, allBlockList and rootNodes fields, so searchCount tells an older
 * coroutine to stop. Power-ups live in powerUpItems, set the manager's magnet or rush flags, and
 * are counted down every frame.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using SocialConnector;
using SmartLocalization;

/// <summary>
/// One active power-up. The constructor sets the manager flag for its id; unless it is infinite, it
/// also loads a gauge prefab and, for the magnet, a player effect.
/// </summary>
public class PowerUpItem{
	/// <summary>
	/// Seconds left. progressPowerUpTime lowers it each frame, and the gauge shows remaindTime /
	/// maxTime.
	/// </summary>
	public float remaindTime;
	public bool infinity;
	private const float MAXTIME_MAGNET = 15;
	private const float MAXTIME_RUSH = 5;
	
	public int id;
	public int blockId;
	public GameObject gagePrefab;
	public UISlider gage;
	public GameObject playerEffectPrefab;
	public int num;
    
	/// <summary>
	/// Stays at the rush duration for ids that match neither the magnet nor a rush case; an
	/// infinite item ends at -1.
	/// </summary>
	public readonly float maxTime = MAXTIME_RUSH;

	
	/// <summary>
	/// Infinite items skip the prefabs, so gage stays null for them, but they still raise the
	/// manager flag.
	/// </summary>
	public PowerUpItem(int id , bool infinity = false){
		Debug.Log("Power UP ID:" + id);
		this.id = id;
		switch(this.id){
		    case ShootUpManager.POWERUP_MAGNET_ID:
		    	maxTime = MAXTIME_MAGNET;
				ShootUpManager.Instance.powerUpMagnet = true;
				if(!infinity){
				    Debug.Log("set");
					// Instantiated without a parent; setPowerUpItemWithItem later stacks it by its
					// num.
					gagePrefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Player/plate_magnet"));
					gagePrefab.transform.localPosition = new Vector3(0,0,0);
					gagePrefab.transform.localScale = new Vector3(1,1,1);
                    Debug.Log("setPrefab:" + (gagePrefab == null ? "null" : "Not Null"));
				    gage = gagePrefab.transform.FindChild("guage_game").GetComponent<UISlider>();
                    Debug.Log("setSlider:" + (gage == null ? "null" : "Not Null"));
					playerEffectPrefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Effect/img_wormhole_in_fx_ps"));
                    playerEffectPrefab.SetActive(true);
					playerEffectPrefab.transform.localPosition = new Vector3(0,0,0);
					playerEffectPrefab.transform.localScale = new Vector3(1,1,1);
				}
				break;
		    case (int)UseItemType.JUMP_5:
		    case (int)UseItemType.JUMP_10:
		    case (int)UseItemType.JUMP_15:
		    case (int)UseItemType.JUMP_20:
            case (int)UseItemType.JUMP_FEVER:
            	Debug.Log("set");
				if(!infinity){
                    gagePrefab = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Player/plate_rush"));
                    gagePrefab.transform.localPosition = new Vector3(0,0,0);
                    gagePrefab.transform.localScale = new Vector3(0,0,0);
                    Debug.Log("setPrefab:" + (gagePrefab == null ? "null" : "Not Null"));
                    gage = gagePrefab.transform.FindChild("guage_game").GetComponent<UISlider>();
                    Debug.Log("setSlider:" + (gage == null ? "null" : "Not Null"));
				    // Each rush tier gets its own plate texture; if the load returns null, the
				    // prefab keeps its own texture.
				    Texture RushTex = null;
                    switch(this.id){
                        case (int)UseItemType.JUMP_5 : RushTex = Resources.Load("Texture/Game/plate_rush_star_s") as Texture;break;
                        case (int)UseItemType.JUMP_10 : RushTex = Resources.Load("Texture/Game/plate_rush_star_g") as Texture;break;
                        case (int)UseItemType.JUMP_15 : RushTex = Resources.Load("Texture/Game/plate_rush_stone1") as Texture;break;
                        case (int)UseItemType.JUMP_20 : RushTex = Resources.Load("Texture/Game/plate_rush_stone0") as Texture;break;
                        case (int)UseItemType.JUMP_FEVER : RushTex = Resources.Load("Texture/Game/plate_rush_stone2") as Texture;break;
                    }
                    if(RushTex != null){
                        gagePrefab.GetComponent<UITexture>().mainTexture = RushTex;
                    }
                }
                maxTime = MAXTIME_RUSH;
				ShootUpManager.Instance.powerUpRush = true;
				break;
		    default:
				break;
		}		
		// Copied before maxTime becomes -1, so an infinite item holds its full duration;
		// progressPowerUpTime never lowers it.
		remaindTime = maxTime;
		if(infinity){
			this.infinity = infinity;
			maxTime = -1;
		}else{
			gage.value = 1;
			num = 1;
		}
	}
	
	/// <summary>
	/// Only clears the flag and the timer; endPowerUpItem destroys the prefabs. Ending one rush
	/// clears powerUpRush even while another rush runs, so endPowerUpItem raises it again.
	/// </summary>
	public void endPowerUp(){
		switch(id){
	    case ShootUpManager.POWERUP_MAGNET_ID:
			ShootUpManager.Instance.powerUpMagnet = false;
			break;
	    case (int)UseItemType.JUMP_5:
		    case (int)UseItemType.JUMP_10:
		    case (int)UseItemType.JUMP_15:
		    case (int)UseItemType.JUMP_20:
            case (int)UseItemType.JUMP_FEVER:
				ShootUpManager.Instance.powerUpRush = false;
				break;
	    default:
				break;
		}
		remaindTime = 0;
	}

	/// <summary>
	/// Called when the same id is picked up again: refills the timer and the gauge. For an infinite
	/// item this sets remaindTime to -1.
	/// </summary>
	public void reset(){
		remaindTime = maxTime;
		if(gagePrefab != null){
			gage.value = 1;
		}
	}
}

public class ShootUpPlayer : MonoBehaviour
{
	/// <summary>
	/// Search node. gs is the number of steps from the start; fs is gs plus the Manhattan distance
	/// to target; back links to the predecessor for rebuilding the route. int.MaxValue means not
	/// yet reached, so the first relaxation always wins.
	/// </summary>
	class MoveNode
	{
		public bool isStart;
		public bool isGoal;
		public bool isDone;
		public Block block;
		public int fs = int.MaxValue;
		public int gs = int.MaxValue;
		public MoveNode back;
		public Vector2 pos;

		public MoveNode(Block b)
		{
			block = b;
		}
	}

	public UnityEngine.SpriteRenderer image; // インスペクタから設定できるようにするため。
    private float h;
    public float speed = 20;
	
	/// <summary>
	/// The same offsets relativePath returns with isTop for even (ss) and odd (ss2) columns.
	/// </summary>
	public static Vector2[] ss = new Vector2[]{
		new Vector2( 0,  1),
		new Vector2( 1,  0),
		new Vector2(-1,  0),
		new Vector2( 1,  1),
		new Vector2(-1,  1),
		new Vector2( 0, -1)
	};
	
	public static Vector2[] ss2 = new Vector2[]{
		new Vector2( 0,  1),
		new Vector2( 1,  0),
		new Vector2(-1,  0),
		new Vector2( 1, -1),
		new Vector2(-1, -1),
		new Vector2( 0, -1)
	};
	

	public Vector2 playerPosition;
	public Block nowPosition;
	public Block backPosition;
	/// <summary>
	/// Goal as given to Moveing. MoveNodeCheck and hs compare node positions against it.
	/// </summary>
	public Vector2 target = new Vector2(-1,-1);
	public float moveTime;
    public bool isMove = false;
	public bool isLinearMove = false;
	private float moveTimeAvg = 0.05f;
	
	/// <summary>
	/// moveNodes is the open list. allBlockList holds each node created in the current search, so a
	/// cell maps to one node. rootNodes is the found route without the start, used up from the
	/// front by movePlayerUnit.
	/// </summary>
	List<MoveNode> moveNodes = new List<MoveNode>();
	List<MoveNode> allBlockList = new List<MoveNode>();
	List<MoveNode> rootNodes = new List<MoveNode>();	
	/// <summary>
	/// Route length when the search finished; movePlayerUnit compares it with rootNodes.Count to
	/// spot the first segment.
	/// </summary>
	private int moveCount;
	/// <summary>
	/// Search generation; a running Moveing coroutine quits once this no longer matches its own
	/// number.
	/// </summary>
	private int searchCount;
	
	public Block ShootBlock;
	
	private List<PowerUpItem> powerUpItems = new List<PowerUpItem>();
	
	/// <summary>
	/// Sorts a copy by hs distance to target rather than by fs; nodes without a block get
	/// int.MaxValue and sort last.
	/// </summary>
	private List<MoveNode> sortByFs(List<MoveNode> list) //MoveNodeを要素に持つListをソートするメソッド
	{
	    List<MoveNode> temp = new List<MoveNode>(list); //tempにコピーする
	        temp.Sort(delegate(MoveNode mn1, MoveNode mn2) //MoveNodeをソートする
	            {
	                int mn1v = (mn1.block != null)? hs(mn1.pos, target):int.MaxValue;
	                int mn2v = (mn2.block != null)? hs(mn2.pos, target):int.MaxValue;
	                return mn1v - mn2v;                 
	            }
	        );
	    
	    return temp;
	}
	
    /// <summary>
    /// Six neighbour offsets on a column-offset grid: even columns reach the diagonals at y+1, odd
    /// columns at y-1. With isTop false the order starts with straight down and ends with straight
    /// up. Negative odd x gives a remainder of -1 and so takes the odd branch.
    /// </summary>
    public static Vector2[] relativePath(int x, bool isTop = true)
    {
		if (isTop){
	        if (x % 2 == 0)
	        {
	            return new Vector2[]{
	                new Vector2( 0,  1),
	                new Vector2( 1,  0),
	                new Vector2(-1,  0),
	                new Vector2( 1,  1),
	                new Vector2(-1,  1),
	                new Vector2( 0, -1)
	            };
	        }else{
	            return new Vector2[]{
	                new Vector2( 0,  1),
	                new Vector2( 1,  0),
	                new Vector2(-1,  0),
	                new Vector2( 1, -1),
	                new Vector2(-1, -1),
	                new Vector2( 0, -1)
	            };
	        }
		}else{
	        if (x % 2 == 0)
	        {
	            return new Vector2[]{
	                new Vector2( 0, -1),
	                new Vector2( 1,  1),
	                new Vector2(-1,  1),
	                new Vector2( 1,  0),
	                new Vector2(-1,  0),
	                new Vector2( 0,  1)
	            };
	        }else{
	            return new Vector2[]{
	                new Vector2( 0, -1),
	                new Vector2( 1, -1),
	                new Vector2(-1, -1),
	                new Vector2( 1,  0),
	                new Vector2(-1,  0),
	                new Vector2( 0,  1)
	            };
	        }
		}		
    }


	/// <summary>
	/// Calling this during a search starts a new one, and the older coroutine stops at its next
	/// yield.
	/// </summary>
	public void StartMoveing(Vector2 goal)
    {	
        StartCoroutine(Moveing(goal));		
    }
	
    private IEnumerator Moveing(Vector2 goal)
	{
		int search = ++searchCount;
        moveNodes.Clear();
        allBlockList.Clear();
        rootNodes.Clear();

		// Only the start's fs uses the converted points; every later step measures against target
		// as given.
		target = goal;
		goal = ShootUpManager.Instance.getBlockRatPoint(goal);

        Vector2 rap = ShootUpManager.Instance.getBlockRatPoint(playerPosition);
        var sBlock = getPosBlock(rap);
		// If no block is under the player, a blockless start node is used; either way its pos is
		// set to playerPosition.
		var start = MoveNodeAtBlock(sBlock);
        
		if (start == null){
			start = new MoveNode(null);
		}
		start.pos = playerPosition;
        start.gs = 0;
		start.fs = start.gs + hs(rap, goal);

        moveNodes.Add(start); //リストにstartを追加

		int checkCount = 0;
		// The loop ends when MoveNodeCheck reports that the goal was found or that the open list
		// is empty, or when a newer search has started on the same lists.
		while(true){
			// Yields after every 31 expansions to spread a long search over frames; after
			// resuming, a newer search ends this one.
			if(checkCount > 30){
				checkCount = 0;
				yield return true;
				if(search != searchCount){yield break;}
			}
			if(MoveNodeCheck()){
				break;
			}
			checkCount++;
		}
		
		// rootNodes is empty when the open list ran dry before reaching the goal. moveTime is an
		// estimate, e.g. 6 nodes × 0.05 = 0.3 s.
		isMove = true;
		moveTime = rootNodes.Count * moveTimeAvg;
		moveCount = rootNodes.Count;
        yield return true;
    }
	
	/// <summary>
	/// One search step: expands the cheapest open node. Returns true when the goal is reached or
	/// nothing is left to expand.
	/// </summary>
	public bool MoveNodeCheck()
	{		
        int min = int.MaxValue;
        int id = -1;
        MoveNode n = null;
		
        // Linear scan for the lowest fs; on ties the node added first wins.
        foreach (var it in moveNodes)
        {
            if (it.isDone)continue; //もし、isDoneがtrueならば、次のループを呼ぶ
            if (it.fs < min)
            {
                min = it.fs;
                n = it;
            }
        }

        if (n == null){
			return true;
		}
        moveNodes.Remove(n);
        n.isDone = true;

        // _fint rounds both sides half up, so positions 2.6 and 3.4 both count as 3.
        if (_fint(n.pos.x) == _fint(target.x) && _fint(n.pos.y) == _fint(target.y))
        {
            // Follows back links to the start, reverses, then drops the start, so start→A→B
            // becomes [A, B].
            while (true) {
                rootNodes.Add(n);
                n = n.back;
                if (n == null) break;
            }
            rootNodes.Reverse(); //要素の順番を反転する
            rootNodes.RemoveAt(0);
            return true;
        }

        foreach (Vector2 s in relativePath((int)n.pos.x))
        {						
			Vector2 pos = n.pos + s;
			
			Block block = getPosBlock(pos);
            // A cell whose block lookup fails takes the empty-cell branch below.
            if ((bool)block)
            {
				MoveNode newNode = MoveNodeAtBlock(block);
                // Only NORMAL blocks can be entered; any other type blocks the way.
                if (newNode.block.BlockType != BlockType.NORMAL)
					continue;
				
                // Every step costs 1. Example: n.gs = 2 and hs = 3 give 6, which beats the
                // unreached int.MaxValue.
                if (n.gs + 1 + hs(newNode.pos, target) < newNode.fs)
                {
                    newNode.gs = n.gs + 1;
                    newNode.fs = newNode.gs + hs(newNode.pos, target);
                    newNode.back = n;
                }
				
				// An expanded node can be added back here, but the isDone check skips it when
				// choosing.
				if (moveNodes.IndexOf(newNode) == -1)
					moveNodes.Add(newNode);
            }else{
				// Empty cells count only in columns 0 to 6 and from row 0 up to the field height
				// given by blockLength × blockRepeat.
				if((int)pos.x >= 7){continue;}
				if((int)pos.x < 0){continue;}
				if((int)pos.y < 0){continue;}
				if((int)pos.y >= ShootUpManager.Instance.getBlockAbsPoint(new Vector2(0, GameConfigObject.Instance.blockLength * GameConfigObject.Instance.blockRepeat)).y){continue;}
				
				// An empty cell below the field (rows scrolled away) keeps the node made at its first visit,
				// so it is relaxed and expanded like a block's node.
				MoveNode node = allBlockList.Find(mn => mn.block == null && (int)mn.pos.x == (int)pos.x && (int)mn.pos.y == (int)pos.y);
				if(node == null){
					node = new MoveNode(null);
					node.pos = pos;
					allBlockList.Add(node);
				}
				
				if (n.gs + 1 + hs(node.pos, target) < node.fs)
				{		
					node.gs = n.gs + 1;
					node.fs = node.gs + hs(node.pos, target);
					node.back = n;					
				}
				
				if(moveNodes.IndexOf(node) == -1){
					moveNodes.Add(node);
				}
			}
		}
		
        return false;
    }

    /// <summary>
    /// Returns the node cached for this block, or creates one placed at the block's absolute point.
    /// A missing block gives null.
    /// </summary>
    private MoveNode MoveNodeAtBlock(Block blo)
    {
		foreach(MoveNode mn in allBlockList){
			if(mn.block == blo){
				return mn;
			}	
		}		
		if ((bool)blo){
			MoveNode node = new MoveNode(blo);
			if ((bool)blo){
				node.pos = ShootUpManager.Instance.getBlockAbsPoint(node.block.blockPosition);
			}
			allBlockList.Add(node);
			return node;
		}
		return null;
    }


    private Block getPosBlock(Vector2 pos)
    {		
		return ShootUpManager.Instance.GetPositionBlock(pos);
    }

    /// <summary>
    /// Manhattan distance, each axis truncated separately: (0,0) to (2.7,1.2) gives 2 + 1 = 3.
    /// </summary>
    private int hs(Vector2 vec1, Vector2 vec2)
    {
        return (int)Mathf.Abs(vec1.x - vec2.x) + (int)Mathf.Abs(vec1.y - vec2.y);
    }

    void Start()
    {
    }

    void Update()
    {
		// Starts the next segment only when no tween is running; the timers below tick every
		// frame, moving or not.
		if (isMove){
			iTween itween = GetComponent<iTween>();
			if(itween == null || !itween.isRunning){
				movePlayerUnit();
			}
		}
		
		progressPowerUpTime();
    }

    /// <summary>
    /// Takes the longest straight run from the front of rootNodes, tweens to its end, and leaves
    /// the rest for the next call.
    /// </summary>
    private void movePlayerUnit(){		
		Debug.Log("moveCompleteHandler:RealTime:" + RealTime.time);
		iTween itween = GetComponent<iTween>();
		if(itween != null && itween.isRunning){
			Debug.Log("iTween = Running");
		}else{
			Debug.Log("iTween = Not Run");
		}
        if (rootNodes.Count > 0)
        {
			
			float fillTimeAvg = isLinearMove? 0.025f : 0.05f;
			Vector2 direction = new Vector2();;
			Vector2 position = rootNodes[0].pos;
			// Heading from the current local position to the first node's screen position; it sets
			// the facing and the reference angle for the run.
			direction = ShootUpManager._BlockPos((int)position.x, (int)position.y) - new Vector2(transform.localPosition.x,transform.localPosition.y);
			float rotAngle = Mathf.Atan2(direction.y, direction.x);                 
			playerPosition = rootNodes[0].pos;
			
			// The run grows while each next cell keeps the first step's heading in whole degrees.
			// playerPosition and nextFillPos end on the run's last cell. Example: three cells up,
			// then a turn, gives straightCnt = 3.
			int straightCnt = 1;
			Vector3 nextFillPos = ShootUpManager._BlockPos((int)playerPosition.x, (int)playerPosition.y);
			Vector2 direction2 = new Vector2();
			
			for(int i = 1 ; i < rootNodes.Count ; i++){
				var node = rootNodes[i];
				Vector3 nFillPos = node.pos;
				direction2 = ShootUpManager._BlockPos((int)node.pos.x, (int)node.pos.y) - new Vector2(nextFillPos.x,nextFillPos.y);
				float rotAngle2 = Mathf.Atan2(direction2.y, direction2.x);
				
				int rot = Mathf.FloorToInt(Mathf.FloorToInt(rotAngle * 180 / Mathf.PI - 90));
				int rot2 = Mathf.FloorToInt(rotAngle2 * 180 / Mathf.PI - 90);
				if(rot == rot2){
					straightCnt++;
					nextFillPos = ShootUpManager._BlockPos((int)nFillPos.x, (int)nFillPos.y);
					playerPosition = nFillPos;
				}else{
					break;
				}
			}
			
			Debug.Log("straightCount=" + straightCnt);
			
			// isFirstSegment is true only on the first segment of a move, because moveCount still equals
			// the full path length then.
			bool isFirstSegment = moveCount == rootNodes.Count;
			// isLastSegment is true when this segment runs to the end of the path, so the ease picks an in,
			// an out or an in-out curve depending on where the segment sits.
			bool isLastSegment = straightCnt == rootNodes.Count;
			
			// Subtracting 90 degrees makes a step straight up (+y) a zero rotation.
			iTween.RotateTo(gameObject, iTween.Hash(
				"z", rotAngle * 180 / Mathf.PI - 90,
				"time", (fillTimeAvg * 0.5f), 
				"easetype",iTween.EaseType.linear
			));
			
			// Per-cell times with 0.05: a whole route in one run takes 0.1125 per cell, the first
			// of several runs 0.1, the last run 0.1, and middle runs 0.05. So three middle cells
			// take 0.15 s.
			float aniTime = 0;
			if(!isLinearMove){
				if(isFirstSegment){
					if(isLastSegment){
						aniTime = (fillTimeAvg * 2.25f) * straightCnt;
						iTween.MoveTo(gameObject, iTween.Hash(
							"x", nextFillPos.x,
							"y", nextFillPos.y,
							"islocal", true,
							"time", aniTime, 
							"easetype",iTween.EaseType.easeInOutCubic,
							"oncomplete","movePlayerUnit"
						));
					}else{
						aniTime = (fillTimeAvg * 2) * straightCnt;
						iTween.MoveTo(gameObject, iTween.Hash(
							"x", nextFillPos.x,
							"y", nextFillPos.y,
							"islocal", true,
							"time", aniTime, 
							"easetype",iTween.EaseType.easeInCubic,
							"oncomplete","movePlayerUnit"
						));
					}
				}else{
					if(isLastSegment){
						aniTime = fillTimeAvg * 2 * straightCnt;
						iTween.MoveTo(gameObject, iTween.Hash(
							"x", nextFillPos.x,
							"y", nextFillPos.y,
							"islocal", true,
							"time", aniTime, 
							"easetype",iTween.EaseType.easeOutCubic,
							"oncomplete","movePlayerUnit"
						));
					}else{
						aniTime = fillTimeAvg * straightCnt;
						iTween.MoveTo(gameObject, iTween.Hash(
							"x", nextFillPos.x,
							"y", nextFillPos.y,
							"islocal", true,
							"time", aniTime, 
							"easetype", iTween.EaseType.linear,
							"oncomplete","movePlayerUnit"
						));
					}
				}
			}else{
				if(isLastSegment){
					aniTime = fillTimeAvg * straightCnt;
					iTween.MoveTo(gameObject, iTween.Hash(
						"x", nextFillPos.x,
						"y", nextFillPos.y,
						"islocal", true,
						"time", aniTime, 
						"easetype",iTween.EaseType.easeOutCubic,
						"oncomplete","movePlayerUnit"
					));
				}else{
					// In this branch isLinearMove is true, so the ease is linear at 0.025 s per
					// cell.
					aniTime = fillTimeAvg * straightCnt;
					iTween.MoveTo(gameObject, iTween.Hash(
						"x", nextFillPos.x,
						"y", nextFillPos.y,
						"islocal", true,
						"time", aniTime, 
						"easetype", isLinearMove ? iTween.EaseType.linear : iTween.EaseType.easeOutCubic,
						"oncomplete","movePlayerUnit"
					));
				}
			}
			
			Debug.Log("RealTime:" + RealTime.time);
			// StartCoroutine runs getDropItem up to its first yield right away, so its copy is
			// taken before RemoveRange drops the run.
			StartCoroutine(getDropItem(rootNodes, straightCnt, aniTime));
			rootNodes.RemoveRange(0,straightCnt);
        }else{
			// Route finished: runs a radar search, shoots the chosen block if any, and ends the
			// move.
			StartCoroutine(ShootUpManager.Instance.radarSearchBlock());
			if(ShootBlock != null){
				ShootUpManager.Instance.ShootBlock(ShootBlock);
			}
            isMove = false;
			ShootBlock = null;
		}
    }
	
	/// <summary>
	/// Waits until the run's tween has finished, then collects drop items on one cell per frame.
	/// </summary>
	private IEnumerator getDropItem(List<MoveNode> rootBlocks, int count, float animeTime){
		var rB = new List<MoveNode>(rootBlocks);
		yield return new WaitForSeconds(animeTime);
		for(int i = 0 ; i < count ; i++){
			MoveNode root = rB[i];
			if(root != null && root.block != null && root.block.extendObjects != null){			
				foreach (GameObject dCharacter in root.block.extendObjects) {  	
					if (dCharacter != null && root.block.extendObjects != null){
						DropItem drop;
						drop = dCharacter.GetComponent<DropItem>();
						if(drop){	
							drop.GetDrop();
						}
					}
				}			
			}
			yield return null;
		}
	}

	/// <summary>
	/// The effect shows only while the player is not tweening, 0.25 above its centre.
	/// </summary>
	public void NoBulletsAction(){
		iTween it = gameObject.GetComponent<iTween>();
		if(!it || !it.isRunning){
			GameObject be = (GameObject)Instantiate(Resources.Load("Prefab/BooEffect"));
			be.transform.parent = gameObject.transform;
			be.transform.localPosition = new Vector2(0,0.25f);
		}
	}

	public void setPlaneImage(int id){
		if(PlaneManager.LoadPlaneSprite(id) != null){
			image.sprite = PlaneManager.LoadPlaneSprite(id);
		}
	}


    /// <summary>
    /// Editor gizmos: route cells in red, expanded nodes in grey, open ones in green. Nodes without
    /// a block are not drawn.
    /// </summary>
    private void OnDrawGizmos()
    {
        if ((int)target.x > 0)
        {
            Gizmos.color = new Color(1, 0, 0);
        }
        if (rootNodes.Count > 0)
        {
            foreach (var it in rootNodes)
            {
                Gizmos.color = new Color(1,0,0);
                if(it.block != null)
                    Gizmos.DrawWireSphere(it.block.transform.position, 0.4f);
            }
        }
        if (allBlockList.Count > 0)
        {
            foreach (MoveNode it in allBlockList)
            {
                if (it.isDone)
                {
                    Gizmos.color = new Color(0.5f,0.5f,0.5f);
                }
                else
                {
                    Gizmos.color = new Color(0, 1, 0);
                }
                if(it.block != null)
                    Gizmos.DrawWireSphere(it.block.transform.position, 0.3f);
            }
        }
    }
	
	/// <summary>
	/// A bomb explosion touching the player removes one loaded bullet, never going below zero.
	/// </summary>
	void OnTriggerEnter2D(Collider2D circle){
		if(circle.gameObject.tag == "BombExp"){
			if(ShootUpManager.Instance.numOfLoadedBullets > 0){
				ShootUpManager.Instance.ChangeNumOfLoadedBullets(-1, 0);
			}
		}
	}

	/// <summary>
	/// Rounds half up for non-negative values; negatives truncate toward zero, so -0.7 gives 0.
	/// </summary>
	public static int _fint(float v)
	{
	    return (int)(v + 0.5f);
	}
	
	/// <summary>
	/// パワーアップアイテムのセット
	/// </summary>
	/// <param name="itemId"> セットするアイテムID</param>
	/// <param name="infinity"> 無限アイテム</param>
	public void setPowerUpItem(int itemId , bool infinity = false, int blockid = 0){
		// A repeated id restarts the existing item; blockid is only stored on a new item.
		if(isPowerUp(itemId)){
			var item = powerUpItems.Where(it => it.id == itemId).SingleOrDefault();
			item.reset();
		}else{
			var item = new PowerUpItem(itemId , infinity);
			item.blockId = blockid;
			setPowerUpItemWithItem(item);
		}
	}
	
	/// <summary>
	/// Renumbers all items 1..Count, so the new item gets the last number.
	/// </summary>
	public void setPowerUpItemWithItem(PowerUpItem item){
		if(item != null){
			powerUpItems.Add(item);
			if(item.gagePrefab != null){
				int num = 1;
				for(int i = 1; i <= powerUpItems.Count; i++){
					var ite = powerUpItems[i-1];
					ite.num = i;
					var f = ite.gagePrefab != null ? ite.gagePrefab.GetComponent<FollowUI>() : null;
					if(f != null){f.num = ite.num;}
				}
				Debug.Log("setPowerUpItemWithItem:num=" + num);
				Debug.Log("set Gage:num=" + item.num);
				var pos = item.gagePrefab.transform.position;
				// Shifts the gauge by height × (num - 1): with height 40, the third gauge moves up
				// 80.
				item.gagePrefab.transform.position = new Vector3(pos.x,pos.y - (item.gagePrefab.GetComponent<UISprite>().height * (1 - item.num)),pos.z);
				if(item.gagePrefab != null){
					var f = item.gagePrefab.GetComponent<FollowUI>();
					if(f != null){f.num = item.num;}
				}
			}
			// Puts the effect under the player, one unit nearer the camera on z.
			if(item.playerEffectPrefab != null){
				item.playerEffectPrefab.transform.parent = gameObject.transform;
				item.playerEffectPrefab.transform.localPosition = new Vector3(0,0,-1);
			}
		}
	}
	
	/// <summary>
	/// Ends and removes the first item with this id; nothing happens if none matches.
	/// </summary>
	public void timeUpPwerUpItem(int id){
		PowerUpItem item = null;
		foreach(PowerUpItem it in powerUpItems){
			if(it.id == id){
				item = it;
				break;
			}
		}
		if(item != null){
			endPowerUpItem(item);
			powerUpItems.Remove(item);
		}
	}
	
	/// <summary>
	/// パワーアップタイマーのテーブルから削除
	/// その後、ギミックを削除
	/// </summary>
	/// <param name="item">Item.</param>
	private void endPowerUpItem(PowerUpItem item){
		item.endPowerUp();
		// Another rush still running keeps the rush on.
		foreach(PowerUpItem it in powerUpItems){
			// Any other timed item whose id is a UseItemType value counts here.
			if(it != item && it.remaindTime > 0 && System.Enum.IsDefined(typeof(UseItemType), it.id)){
				ShootUpManager.Instance.powerUpRush = true;
			}
		}
		if(item.gagePrefab != null){
			UnityEngine.Object.Destroy(item.gagePrefab);
		}
		if(item.playerEffectPrefab != null){
			UnityEngine.Object.Destroy(item.playerEffectPrefab);
		}
	}
	
	/// <summary>
	/// パワーアップタイマーを減らす
	/// </summary>
	private void progressPowerUpTime(){
		// Expired items are collected first and removed after the loop, since the list cannot
		// change during foreach.
		var removes = new List<PowerUpItem>();
		foreach(var item in powerUpItems){
			if(item.infinity){continue;}
			item.remaindTime -= Time.deltaTime;
			if(item.remaindTime <= 0){
				endPowerUpItem(item);
				removes.Add(item);
			}else{
				// Example: 3 of 15 seconds left gives a gauge value of 0.2.
				item.gage.value = item.remaindTime / item.maxTime;
			}
		}
		foreach(var it in removes){
			powerUpItems.Remove(it);
		}
	}

	/// <summary>
	/// 指定IDのPowerUpItemに適合するものがあるか
	/// </summary>
	/// <returns><c>true</c>, if power up was ised, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public bool isPowerUp(int id){
		foreach(var it in powerUpItems){
			if(it.id == id){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Ises the rash up.
	/// </summary>
	/// <returns>The rash up.</returns>
	public int[] isRashUp(){
		var list = new List<int>();
		foreach(var it in powerUpItems){
			if(it.blockId != 0){
				list.Add(it.blockId);
			}
		}
		return list.ToArray();
	}
}
