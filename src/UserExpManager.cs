/*
 * Keeps the level table in a static list filled from a JSON array, and turns gained experience
 * into level-ups. InitJSON fills the list across frames; expCal walks it from the user's current
 * level and writes the leftover experience and the number of levels gained to ShootUpUserData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public class UserExpManager {

    /// <summary>
    /// One table row; expCal treats to_exp as the experience needed to leave that level, and
    /// getMaxExp reads from_exp of level 99.
    /// </summary>
    public class ExpData {
        public int level;
        public int from_exp;
        public int to_exp;
        public int card_id;

        public ExpData(int level, int from_exp, int to_exp, int card_id) {
            this.level = level;
            this.from_exp = from_exp;
            this.to_exp = to_exp;
            this.card_id = card_id;
        }
    }
	/// <summary>
	/// Set to the loaded fraction every 55 rows and to 10.0f once all rows are read, so a finished
	/// load reads above 1.
	/// </summary>
	public float LoadingRate;

	//プロトタイプのStatic変数
    public static int MaxExpValue = 9999999;
    public static UserExpManager Instance = null;
    public static List<ExpData> levelList = new List<ExpData>();
    private int maxLevel;
    private int minLevel;
    public int maxExp;

    //コンストラクタ
    private UserExpManager() {
        Instance = this;
    }

    //プロトタイプのGlobal関数
    public static UserExpManager GetInstance() {
        if (Instance == null) {
            return new UserExpManager();
        }
        return Instance;
    }
	
	public IEnumerator InitJSON(string jsonstring) {
		levelList.Clear();

		IList jsonArray = (IList)Json.Deserialize(jsonstring);
        if (jsonArray != null) {
            foreach (IDictionary jsonArray_value in jsonArray) {
                // MiniJSON yields integers as long, hence the long casts before narrowing to int;
                // a missing key or a non-integer value makes the cast throw.
                long sLevel = (long)jsonArray_value["level"];
                long sFrom_exp = (long)jsonArray_value["from_exp"];
                long sTo_exp = (long)jsonArray_value["to_exp"];
                long sCard_id = (long)jsonArray_value["card_id"];


                levelList.Add(new ExpData((int)sLevel,(int)sFrom_exp,(int)sTo_exp,(int)sCard_id));

				// Every 55th row yields a frame; with 220 rows the rate reads 0.25, 0.5, 0.75,
				// then 1.0.
				if(levelList.Count % 55 == 0){
					LoadingRate = (float)levelList.Count / (float)jsonArray.Count;
					Debug.Log("LoadingRate = " + LoadingRate.ToString());
					yield return true;
				}
            }
            LoadingRate = 10.0f;
        }
    }

    /// <summary>
    /// Example: 80 stored plus 50 gained at level 3 with to_exp 100 gives 130, so 30 carries into
    /// level 4; if level 4 needs 150 the loop stops and 1 is returned.
    /// </summary>
    public static int expCal(int getExp) {

        int exps = SingletonMonoBehaviour<ShootUpUserData>.Instance.getExperiencePoint() + getExp;//合計経験値
        int calLevel = SingletonMonoBehaviour<ShootUpUserData>.Instance.getLevel();     //ユーザが今何レベルなのか
        bool existsResult;

        //レベルアップ回数計算用
        int levelUpCount = 0;

        do {
            existsResult = false;

            if (GetInstance().getMaxLevel() <= calLevel) {
                Debug.Log("Level:" + calLevel + " MAX LEVEL!!");
                break;
            }

            // SingleOrDefault throws when two rows share the level, and gives null when none
            // matches, which then fails at to_exp.
            ExpData expData =
                    (from le in levelList
                     where le.level == calLevel
                     select le).SingleOrDefault();

            if (expData.to_exp <= exps) {
                exps -= expData.to_exp;
                calLevel = calLevel + 1;			//レベルアップ!!
                
                //レベルアップ時の燃料回復限界値向上
                switch( calLevel ){
                	// The fuel limit rises as each of levels 5, 10, 15, 20 and 25 is reached
                	// during this call.
                	case 5: 	SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuelLimit(4); break;
                	case 10: 	SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuelLimit(5); break;
                	case 15: 	SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuelLimit(6); break;
                	case 20: 	SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuelLimit(7); break;
                	case 25: 	SingletonMonoBehaviour<ShootUpUserData>.Instance.setFuelLimit(8); break;
                	default: 	/* 何もしない */break;
                }
                
                existsResult = true;
                levelUpCount++;
            }

        } while (existsResult);
        Debug.Log("LevelUpCount:" + levelUpCount.ToString());
        Debug.Log("calLevel:" + calLevel.ToString());

        //ユーザ経験値計算結果をプロパティファイルに格納
        SingletonMonoBehaviour<ShootUpUserData>.Instance.setExperiencePoint(exps);
        if (levelUpCount != 0) {
            // setLevel receives the number of levels gained, not the resulting level.
            SingletonMonoBehaviour<ShootUpUserData>.Instance.setLevel(levelUpCount, false);
        }
        return levelUpCount;
    }

    public int getMaxLevel() {
        // Cached after the first call; a later InitJSON doesn't reset it, and Max throws on an
        // empty list.
        if (maxLevel == 0) {
            maxLevel = (from le in levelList
                        select le.level).Max();
        }
        return maxLevel;
    }

    public int getMinLevel() {
        if (minLevel == 0) {
            minLevel = (from le in levelList
                        select le.level).Min();
        }
        return minLevel;
    }

    public int getMaxExp() {
		 List<ExpData> levels = new List<ExpData>(levelList);
		foreach(ExpData expData in levels){
		 // With no level 99 row, maxExp keeps its previous value, 0 at first.
		 if(expData.level==99){
			maxExp = expData.from_exp;
		 }
		}
		
        return maxExp;
    }
	
	~UserExpManager(){
        if (Instance == this) {
            Instance = null;
        }
    }
}
