/*
 * Loads a JSON map file from the Android package on Start and keeps three kinds of data: weighted
 * lottery tables, per-level acquire weight sets, and numbered terrain blocks with the mile level
 * they appear above. Callers add percentage boosts with AddLotExtend, and AllLotExtend must then
 * run to rebuild the boosted copies that getLotNumber and getAcquireArray read; until it runs,
 * getLotNumber returns 0. LotType.Lot draws a key by weight, maps slot keys above 900 through the
 * order from getAcquireArray, and shifts the result by 200, 300 or 400 using the per-key chances
 * in blockChangeList. isLoaded turns true once loading ends.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class MapDataManager : SingletonMonoBehaviour<MapDataManager> {

	/// <summary>
	/// ブロックのまとまり
	/// </summary>
	Dictionary<int, List<int>> MasterMapData = new Dictionary<int, List<int>>();
	/// <summary>
	/// ブロックのまとまりの出現高度
	/// </summary>
	Dictionary<int, int> MasterMapMileLevelData = new Dictionary<int, int>();

	/// <summary>
	/// アイテムの抽選用データ
	/// </summary>
	Dictionary<int, LotType> masterLotData = new Dictionary<int, LotType>();
	/// <summary>
	/// Boosted copy of masterLotData, rebuilt as a whole by AllLotExtend; getLotNumber reads only
	/// this copy.
	/// </summary>
	Dictionary<int, LotType> ExtendLotData = new Dictionary<int, LotType>();

	/// <summary>
	/// Two percent chances per key: index 0 is set through addiId 200 and index 1 through 300, and
	/// Lot rolls each one separately.
	/// </summary>
	public Dictionary<int, int[]> blockChangeList = new Dictionary<int, int[]>();

	/// <summary>
	/// Accumulated boost per key; it acts as a percentage on nonzero weights and as the weight
	/// itself for zero weights.
	/// </summary>
	Dictionary<int, int> LotExtends = new Dictionary<int, int>();

	List<Dictionary<int, int>> AcquireLotData = new List<Dictionary<int, int>>();
	List<Dictionary<int, int>> ExtendAcquireLotData = new List<Dictionary<int, int>>();

	Dictionary<int, int> DropExtends = new Dictionary<int, int>();
	

	public bool isLoaded = false;
	

	public void AllLotExtend() {
		// Cleared first because Add throws on a key that is already present, so a repeated call
		// rebuilds the data instead of failing.
		ExtendLotData.Clear();
		foreach(var masterLot in masterLotData) {
			Dictionary<int,int> newLot = new Dictionary<int, int>();
			foreach(var lots in masterLot.Value.lotList) {
				int value = lots.Value;

				if(LotExtends.ContainsKey(lots.Key)) {
					// A zero weight takes the boost as its weight, so boost 30 turns 0 into 30. A
					// nonzero weight is scaled and truncated, so 50 with boost 20 gives (int)(50 *
					// 1.2) = 60.
					if(value == 0) {
						value = getLotExtend(lots.Key);
						newLot.Add(lots.Key,value);
					}else{
						newLot.Add(lots.Key, (int)(value * (1 + LotExtends[lots.Key] / 100f)));
					}

				}else{
					newLot.Add (lots.Key, value);
				}
			
			}
			ExtendLotData.Add(masterLot.Key, new LotType(newLot));
		}

		// The same rule is applied to each acquire level, and list order is kept so level indexes
		// still line up.
		ExtendAcquireLotData.Clear();
		foreach(var acquire in AcquireLotData) {
			Dictionary<int,int> acNewLot = new Dictionary<int, int>();
			foreach(var aclots in acquire) {
				if(LotExtends.ContainsKey(aclots.Key)) {
					int value = aclots.Value;
					if(value == 0) {
						value = getLotExtend(aclots.Key);
						acNewLot.Add(aclots.Key, value);
					}else{
						acNewLot.Add(aclots.Key, (int)(value * (1 + LotExtends[aclots.Key] / 100f)));
					}
				}else{
					acNewLot.Add (aclots.Key, aclots.Value);
				}
			}
			ExtendAcquireLotData.Add(acNewLot);
		}

	}

	public int getKeyValueExtend(KeyValuePair<int,int> kvp) {
		int value = kvp.Value;
		if(ExtendLotData.ContainsKey(kvp.Key)) {
			if(value <= 0) {
				value = 100;
			}
		}

		// Scales the pair's own value by the key's boost: value 40 with boost 25 gives (int)(40 *
		// 1.25) = 50.
		return (int)(kvp.Value * (1 + SingletonMonoBehaviour<MapDataManager>.Instance.getLotExtend (kvp.Key) / 100f));
	}

	// Use this for initialization
	void Start () {
		StartCoroutine ("LoadMapData");
	}

	public int getLotNumber(int num, List<int> acquireArray = null) {
		// Unknown table numbers draw 0, and so does every table before AllLotExtend has run.
		if(ExtendLotData.ContainsKey(num)) {
			return ExtendLotData[num].Lot(acquireArray);
		}
		
		return 0;
	}

	public int getLotExtend(int num) {
		if(LotExtends.ContainsKey(num)) {
			return LotExtends[num];
		}
		return 0;
	}

	public void AddLotExtend(int num, int value) {
		if(LotExtends.ContainsKey(num)) {
			// Boosts add up, so 10 then 15 leaves 25. ExtendLotData reflects the change only after
			// AllLotExtend runs again.
			LotExtends[num] = LotExtends[num] + value;
		}else{
			LotExtends.Add(num, value);
		}
	}

	public int getDropExtend(int num) {
		if(DropExtends.ContainsKey(num)) {
			return DropExtends[num];
		}
		return 0;
	}


	public void AddDropExtend(int num, int value, int exvalue = 0) {
		if(DropExtends.ContainsKey(num)) {
			// For keys 4, 33, 34 and 35 the highest value wins (5 then 3 keeps 5); other keys sum
			// (5 then 3 gives 8). The first call for any key stores the value as given.
			if(num == 4 || num == 33 || num == 34 || num == 35) {
				if(DropExtends[num] < value) {
					DropExtends[num] = value;
				}
			}else{
				DropExtends[num] = DropExtends[num] + value;
			}
		}else{
			DropExtends.Add(num, value);
		}
	}

	public void AddBlockChange(int num, int value, int addiId) {
		if(blockChangeList.ContainsKey(num)) {
			// Only addiId 200 or 300 has an effect; any other id leaves an existing entry
			// unchanged and creates none. A new entry starts with its other chance at 0.
			if(addiId == 200) {
				blockChangeList[num][0] = value;
			}else if(addiId == 300) {
				blockChangeList[num][1] = value;
			}

		}else{
			if(addiId == 200) {
				blockChangeList.Add(num, new int[]{value, 0});
			}else if(addiId == 300) {
				blockChangeList.Add(num, new int[]{0, value});
			}
		}
	}

	public List<int> getAcquireArray(int AcquireLevel) {
		// Levels past the end clamp to the last one, so with 3 levels a request for 7 reads level
		// 2. At least one level must exist and the level must not be negative, or the indexer
		// throws.
		if(AcquireLevel >= ExtendAcquireLotData.Count) {
			AcquireLevel = ExtendAcquireLotData.Count - 1;
		}
		List<KeyValuePair<int,int>> item = new List<KeyValuePair<int, int>>(ExtendAcquireLotData[AcquireLevel]);
		int Sum = 0;
		// Each weight gets one random factor before the sort, so the order is a noisy descending
		// sort by weight that the comparer sees the same way on every call.
		Dictionary<int,int> noisy = new Dictionary<int,int>();
		foreach(KeyValuePair<int,int> pair in item) {
			Sum += pair.Value;
			// With weights 100 and 60, the noisy values fall in [50,100] and [30,60], so 60 sorts
			// first only when 100 draws a factor below 0.6.
			int a = (int)(pair.Value * Random.Range (0.5f, 1f));
			if(a < 0) a = 0;
			noisy.Add(pair.Key, a);
		}
		item.Sort(
			delegate(KeyValuePair<int,int> kvp1,KeyValuePair<int,int> kvp2) {
				int a1 = noisy[kvp1.Key];
				int a2 = noisy[kvp2.Key];
				// Subtracting gives a descending order. Lot uses the returned keys for slot keys
				// 901 and up.
				return a2 - a1 ;
			}
		);
		List<int> keys = new List<int>();

		foreach(KeyValuePair<int,int> pair in item) {
			keys.Add(pair.Key);
		}
		return keys;
	}

	public int LotGroundNumber(int MileLevel) {
		List<int> keys = new List<int>();
		foreach(var data in MasterMapMileLevelData) {
			// The test is strictly below, so a block with mile level 5 becomes a candidate only
			// from MileLevel 6. With no candidates the method returns 0, which is also the index
			// of the first block.
			if(data.Value < MileLevel) {
				keys.Add(data.Key);
			}
		}
		if(keys.Count > 0) {
			return keys[Random.Range (0, keys.Count)];
		}else{
			return 0;
		}
	}

	public List<int> getMapData(int num) {
		if(MasterMapData.ContainsKey(num)) {
			return MasterMapData[num];
		}
		// Keys run from 0 to getMapCount()-1 in file order; any other key gives null.
		return null;
	}

	public int getMapCount() {
		return MasterMapData.Count;
	}
	
	private IEnumerator LoadMapData() {
		string description = string.Empty;
		
		string txtBuffer = string.Empty;
		string textFileName = "mapdata.json";
		
		string path = string.Empty;
		
		
		// The jar:file URL reads from the assets folder inside the Android package.
		path = "jar:file://"+ Application.dataPath + "!/assets/"+ textFileName;
		
		Debug.Log ("path = " + path);
		
		WWW www = new WWW(path);
		yield return www;
		
		
		TextReader txtReader = new StringReader(www.text);
		
		txtBuffer = txtReader.ReadLine ();
		
		int i = 0;
		int count = 0;
		while (txtBuffer != null) {
			// Lines are joined again with \r\n, so the JSON is parsed as one string.
			description = description + txtBuffer + "\r\n" ;
			txtBuffer = txtReader.ReadLine ();
			count++;
		}
		
		
		Debug.Log ("description 3-2 = " + description);
		
		// An empty read skips parsing, but isLoaded still becomes true and the tables stay empty.
		if ( !string.IsNullOrEmpty(description) ) {
			
			IDictionary dic = (IDictionary)Json.Deserialize(description);
			
			IDictionary lotdata = (IDictionary)dic["lotdata"];
			
			if(lotdata != null) {

				foreach(string lotDataKey in lotdata.Keys) {

					// Lot weights here must be JSON strings, because LotType casts each one to
					// string before int.Parse; keys must parse as ints.
					LotType lt = new LotType ((IDictionary)lotdata[lotDataKey]);

					masterLotData.Add(int.Parse (lotDataKey), lt);
				}

			}


			IList acquiredata = (IList)dic["acquiredata"];
			if(acquiredata != null) {
				foreach(IDictionary itemData in acquiredata) {
					Dictionary<int,int> lot = new Dictionary<int, int>();
					foreach(string key in itemData.Keys) {
						
						// JSON numbers arrive as long, so they are unboxed to long before being
						// narrowed to int.
						lot.Add (int.Parse(key), (int)(long)itemData[key]);
					}
					AcquireLotData.Add(lot);
				}
			}

			
			// Map
			IList groundData = (IList)dic["ground"];
			
			if ( groundData != null ) {
				
				// Each blocks
				i = 0;
				foreach ( IDictionary areaData in groundData ) {
					
					IList _map = (IList)areaData["map"];

					int _mileLevel = (int)(long)areaData["mileLevel"];

					List<int> mapData = new List<int>();
					foreach(long _num in _map) {
						mapData.Add((int)_num);
					}

					// A block's index is its position in the ground list, and
					// MasterMapMileLevelData uses the same index.
					MasterMapData.Add(i, mapData);

					MasterMapMileLevelData.Add(i, _mileLevel);


					i++;
				}
				
			}
			
		}
		isLoaded = true;		
	}

	public class LotType {

		/// <summary>
		/// Total of the weights given to the constructor; Lot sums its own adjusted weights instead
		/// of using this.
		/// </summary>
		public int lotValSum;

		public Dictionary<int, int> lotList = new Dictionary<int, int>();
		public LotType(IDictionary data) {
			foreach ( string key in data.Keys ) {
				int num = int.Parse(key);
				int val = int.Parse((string)data[key]);

				lotList.Add(num, val);
				lotValSum = lotValSum + val;
			}

		}

		public LotType(Dictionary<int,int> data) {

			foreach ( int key in data.Keys ) {
				int num = key;
				int val = data[key];
				
				lotList.Add(num, val);
				lotValSum = lotValSum + val;
			}


		}

		public int Lot(List<int> acquireArray = null) {


			int Sum = 0;
			Dictionary<int, int> Lots = new Dictionary<int, int>();
			foreach(KeyValuePair<int, int> kvp in lotList) {
				int acVal = kvp.Value;
				// Slot keys above 900 name a position in acquireArray, so 903 uses
				// acquireArray[2]; a slot past the array's end keeps its own key. Without
				// acquireArray, keys stay as they are and get no boost.
				if(acquireArray != null && kvp.Key > 900) {
					int acNum = kvp.Key - 900 - 1;
					int key = kvp.Key;
					if(acNum < acquireArray.Count) {
						key = acquireArray[acNum];
					}
					// Slot weights use the current boost: 0 with boost 30 becomes 30, and 50 with
					// boost 20 becomes 60. If a slot resolves to a key already in Lots, Add
					// throws.
					if(SingletonMonoBehaviour<MapDataManager>.Instance.getLotExtend(key) != 0 && acVal == 0) {
						acVal = SingletonMonoBehaviour<MapDataManager>.Instance.getLotExtend(key);
					}else{
						acVal = (int)(acVal * (1 + SingletonMonoBehaviour<MapDataManager>.Instance.getLotExtend(key) / 100f));
					}
					Lots.Add(key, acVal);
				}else{
					Lots.Add(kvp.Key, acVal);
				}
				Sum += acVal;
			}
			// The int Random.Range gives 0..Sum-1. With Sum 0 it yields 0, no weight matches, and
			// Lot returns 0.
			float lottery = Random.Range (0, Sum);
			int TotalLot = 0;
			foreach(KeyValuePair<int, int> kvp in  sortByValue(Lots)) {
				// Cumulative walk over weights in ascending order: with A=10 and B=30, draws 0-9
				// pick A and draws 10-39 pick B.
				if(lottery < (kvp.Value + TotalLot)) {
					int key = kvp.Key;
					if(SingletonMonoBehaviour<MapDataManager>.Instance.blockChangeList.ContainsKey(key)) {
						bool isChange = false;
						bool isChangeEx = false;
						// Two independent percent rolls: both hitting adds 400, only index 0 adds
						// 200, and only index 1 adds 300. With {50, 0}, the key gains 200 about
						// half the time.
						int nm = UnityEngine.Random.Range(0, 100);
						if(nm < SingletonMonoBehaviour<MapDataManager>.Instance.blockChangeList[key][0]) {
							isChange = true;
						}
						nm = UnityEngine.Random.Range(0, 100);
						if(nm < SingletonMonoBehaviour<MapDataManager>.Instance.blockChangeList[key][1]) {
							isChangeEx = true;
						}

						if(isChange && isChangeEx) {
							key = key + 400;
						}else if(isChange) {
							key = key + 200;
						}else if(isChangeEx) {
							key = key + 300;
						}
					}

					return key;
				}else{
					TotalLot = TotalLot + kvp.Value;
				}
			}
			
			return 0;
		}
		
		
		static List<System.Collections.Generic.KeyValuePair<int,int>> sortByValue(Dictionary<int, int> dict) {
			
			List<System.Collections.Generic.KeyValuePair<int,int>> lst = new List<System.Collections.Generic.KeyValuePair<int, int>>(dict);
			lst.Sort(
			delegate(KeyValuePair<int,int> kvp1, KeyValuePair<int,int> kvp2) {
				int val1 = kvp1.Value;
				int val2 = kvp2.Value;
				
				// Sorts ascending by weight. List.Sort is not stable, so equal weights come in no
				// fixed order.
				return val1-val2;
			}
			);
			
			return lst;
		}
	}	
	
	public static string GetiPhoneDocumentsPath() {
		// Drops the last five characters, then the last path segment: "/a/b/App.app/Data" becomes
		// "/a/b", so the result is "/a/b/Documents".
		string Path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
		Path = Path.Substring(0, Path.LastIndexOf('/'));
		return Path + "/Documents";
	}	
}
