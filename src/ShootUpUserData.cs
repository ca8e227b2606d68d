/*
 * Keeps the player's saved profile in Unity PlayerPrefs: fuel, experience, level, coins, distance,
 * aircraft and bullet stats, treasure boxes, owned cards and planes, decks, flags and master-data
 * versions. Most values are written as strings produced by EncryptionUtil's DES routines with the
 * Seckey/Ivkey pair. Each value has a getter that reads its key, decodes it, caches it in a field
 * and falls back to a fixed default when the key is empty. Its setter clamps the value, encodes
 * it, writes it and calls PlayerPrefs.Save. The setters for coins, aircraft type and bullet level,
 * and the card and plane saves, also post an update through ShootUpAccessUtil, and OnUserUpdate
 * handles each reply.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;
using System;
using ShootUpUtility;

/// <summary>
/// The private fields only cache what the getters last read; PlayerPrefs stays the stored copy, and
/// every setter writes to it and calls Save before returning.
/// </summary>
public class ShootUpUserData : SingletonMonoBehaviour<ShootUpUserData> {

		private string appVersion = string.Empty;
		private string encryptedUuid;
		private string display_id = string.Empty;
		private string passWord = string.Empty;
		private string name = string.Empty;
		/// <summary>
		/// int.MinValue marks a cached int as not yet loaded; setters test for it and call the
		/// matching getter first, so that an additive update starts from the saved value and not
		/// from int.MinValue.
		/// </summary>
		private int level = int.MinValue;
		private int experiencePoint = int.MinValue;
		private int goalExp = int.MinValue;
		private string deviceToken = string.Empty;
		private int coin = int.MinValue;
		private int maxCoin = int.MinValue;
		private int totalCoin = int.MinValue;
		private int mile_total = int.MinValue;
		private int mile_HiScore = int.MinValue;
		private int box_bronze = int.MinValue;
		private int box_silver = int.MinValue;
		private int box_gold = int.MinValue;
		private int box_diamond = int.MinValue;
	    private int airPlaneType = int.MinValue;
		private int fuel = int.MinValue;
		private int fuelLimit = int.MinValue;
		/// <summary>
		/// Cached by getLastGamePlayTime and setLastGamePlayTime; the stored form is the DateTime
		/// text, not an encoded string.
		/// </summary>
		private DateTime lastGamePlayTime;
		/// <summary>
		/// Only the setter assigns this field; getLastGamePlayTime_msec returns the decoded value
		/// without caching it.
		/// </summary>
		private long lastGamePlayTime_msec = int.MinValue;
	
		private int bulletLevel = int.MinValue;
		private int bulletShotLimit = int.MinValue;
		private int bulletNextGold = int.MinValue;
		private string bulletIncreasePoint = string.Empty;
		private int bulletType = int.MinValue;

	
		private string publicKey = string.Empty;
	
		private string cardMasterData = string.Empty;
	
		private int cardMasterVersion = int.MinValue;
	
		private int weaponMasterVersion = int.MinValue;
	
		private int airFrameMasterVersion = int.MinValue;
	
		private int expMasterVersion = int.MinValue;
		
		private int isOpenDeck1 = int.MinValue;
		
		private int isOpenDeck2 = int.MinValue;
		
		private int isOpenDeck3 = int.MinValue;

		private int achievementCount = int.MinValue;
		
		/// <summary>
		/// These three public fields are set only by the matching SetLastUseTime_Deck methods; the
		/// getters read PlayerPrefs and leave them unchanged.
		/// </summary>
		public long lastUseTime_Deck0;
		public long lastUseTime_Deck1;
		public long lastUseTime_Deck2;
		
		/// <summary>
		/// With isOverride false, fuels is added to the current amount (negative values spend
		/// fuel); with true it replaces it. The result is clamped to 0..getFuelLimit(). Example:
		/// fuel 2, limit 3, setFuel(5) gives 7, which is stored as 3; setFuel(-5) from 2 gives -3,
		/// which is stored as 0.
		/// </summary>
		public void setFuel(int fuels,bool isOverride = false){
			if(fuel == int.MinValue){
				// Loads the saved fuel, or the default 3 when none is saved, so the addition below
				// does not start from int.MinValue.
				getFuel();
			}
			if(isOverride){
				fuel = fuels;
			}else{
				fuel += fuels;
			}
			// getFuelLimit rereads and decodes PlayerPrefs on each call, so the cap is always the
			// stored limit, not the cached field.
			if(fuel > getFuelLimit()){
				fuel = getFuelLimit();
			}else if(fuel < 0){
				fuel = 0;
			}
			string fuelStr = EncryptionUtil.DesEncryption_int(fuel, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("fuel", fuelStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Each call decodes the stored string again and overwrites the cache; a player with no
		/// saved key gets 3 fuel.
		/// </summary>
		public int getFuel(){
			string fuelStr = PlayerPrefs.GetString("fuel",string.Empty);
			if(!fuelStr.Equals(string.Empty)){
				fuel = EncryptionUtil.DesDecryption_int(fuelStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				fuel = 3;
			}
			return fuel;
		}
	
		/// <summary>
		/// Replaces the limit and clamps it to 0..8, so setFuelLimit(10) stores 8. The load step
		/// below runs only on first use and is then overwritten by fuelLimits.
		/// </summary>
		public void setFuelLimit(int fuelLimits){
			if(fuelLimit == int.MinValue){
				getFuelLimit();
			}
			fuelLimit = fuelLimits;
			if(fuelLimit >= 8){
				fuelLimit = 8;
			}else if(fuelLimit < 0){
				fuelLimit = 0;
			}
			string fuelLimitStr = EncryptionUtil.DesEncryption_int(fuelLimit, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("fuelLimit", fuelLimitStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Returns the decoded limit, or 3 when the key is empty; setFuel caps fuel against this
		/// value.
		/// </summary>
		public int getFuelLimit(){
			string fuelLimitStr = PlayerPrefs.GetString("fuelLimit",string.Empty);
			if(!fuelLimitStr.Equals(string.Empty)){
				fuelLimit = EncryptionUtil.DesDecryption_int(fuelLimitStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				fuelLimit = 3;
			}
			return fuelLimit;
		}
		/// <summary>
		/// Replaces the experience total and clamps it to
		/// 0..UserExpManager.GetInstance().getMaxExp(), so a UserExpManager instance must exist
		/// before this is called.
		/// </summary>
		public void setExperiencePoint(int experiencePoints){
			if(experiencePoint == int.MinValue){
				getExperiencePoint();
			}
			experiencePoint = experiencePoints;
			int MaxExperiencePointer = UserExpManager.GetInstance().getMaxExp();
			if(experiencePoint > MaxExperiencePointer){
				experiencePoint = MaxExperiencePointer;
			}else if(experiencePoint < 0){
				experiencePoint = 0;
			}
			string experiencePointStr = EncryptionUtil.DesEncryption_int(experiencePoint, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("experiencePoint", experiencePointStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// A missing key yields 0 experience.
		/// </summary>
		public int getExperiencePoint(){
			string experiencePointStr = PlayerPrefs.GetString("experiencePoint",string.Empty);
			if(!experiencePointStr.Equals(string.Empty)){
				experiencePoint = EncryptionUtil.DesDecryption_int(experiencePointStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				experiencePoint = 0;
			}
			return experiencePoint;
		}
		
		/// <summary>
		/// Unlike setExperiencePoint, this adds goalExps to the stored goal. The sum is clamped to
		/// 0..UserExpManager.MaxExpValue. Example: with no saved key the load gives 100, and
		/// setGoalExp(50) stores 150.
		/// </summary>
		public void setGoalExp(int goalExps){
			if(goalExp == int.MinValue){
				getGoalExp();
			}
			goalExp += goalExps;
			int MaxGoalExpPointer = UserExpManager.MaxExpValue;
			if(goalExp > MaxGoalExpPointer){
				goalExp= MaxGoalExpPointer;
			}else if(goalExp < 0){
				goalExp = 0;
			}
			string goalExpStr = EncryptionUtil.DesEncryption_int(goalExp, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("goalExp", goalExpStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Defaults to 100 when nothing is stored.
		/// </summary>
		public int getGoalExp(){
			string goalExpStr = PlayerPrefs.GetString("goalExp",string.Empty);
			if(!goalExpStr.Equals(string.Empty)){
				goalExp = EncryptionUtil.DesDecryption_int(goalExpStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				goalExp = 100;
			}
			return goalExp;
		}
			
		/// <summary>
		/// The value is stored exactly as passed, with no DES step, under "encryptedUuid".
		/// </summary>
		public void setEncryptedUuid(string encryptedUuids){
				getEncryptedUuid();
				encryptedUuid=encryptedUuids;
				PlayerPrefs.SetString("encryptedUuid", encryptedUuid);
				PlayerPrefs.Save();
		}
		/// <summary>
		/// Defaults to null, not an empty string, when the key is missing, so callers must check
		/// for null.
		/// </summary>
		public string getEncryptedUuid(){
			encryptedUuid = PlayerPrefs.GetString ("encryptedUuid", null);
			return encryptedUuid;

		}
		/// <summary>
		/// The flag is kept as 1 or 0, and getInitedUser treats any nonzero stored int as true.
		/// </summary>
		public void setInitedUser(bool initedUser){
				PlayerPrefs.SetInt("initedUser", initedUser ? 1 : 0);
				PlayerPrefs.Save();
		}
		public bool getInitedUser()
		{
				return PlayerPrefs.GetInt("initedUser", 0) != 0;
		}
	
		/// <summary>
		/// DateTime.ToString() uses the current culture's format, and getLastGamePlayTime parses it
		/// back with Convert.ToDateTime, so both calls need a compatible culture.
		/// </summary>
		public void setLastGamePlayTime(DateTime time){
			lastGamePlayTime = time;
			PlayerPrefs.SetString("lastGamePlayTime", lastGamePlayTime.ToString());
			PlayerPrefs.Save();	
		}
		public System.DateTime getLastGamePlayTime(){
			string LastGamePlayTimeStr = PlayerPrefs.GetString ("lastGamePlayTime");
			// An empty or missing key yields DateTime.MinValue, which callers can treat as never
			// played.
			DateTime LastGamePlayTime=string.IsNullOrEmpty(LastGamePlayTimeStr) ? DateTime.MinValue : Convert.ToDateTime(LastGamePlayTimeStr);
			return lastGamePlayTime=LastGamePlayTime;
		}

		/// <summary>
		/// The long is turned into decimal text and passed through the string DES routine, unlike
		/// the int fields, which use DesEncryption_int.
		/// </summary>
		public void setLastGamePlayTime_msec(long time){
			getLastGamePlayTime_msec();
			lastGamePlayTime_msec = time;
			string lastGamePlayTime_msecStr = EncryptionUtil.DesEncryption_string(lastGamePlayTime_msec.ToString(), EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("lastGamePlayTime_msec", lastGamePlayTime_msecStr);
			PlayerPrefs.Save();	
		}
		/// <summary>
		/// Returns 0 when nothing is saved; otherwise it decrypts and parses with Convert.ToInt64,
		/// which throws if the decrypted text is not a number.
		/// </summary>
		public long getLastGamePlayTime_msec(){
			string LastGamePlayTime_msecStr = PlayerPrefs.GetString ("lastGamePlayTime_msec",string.Empty);
			if(!string.IsNullOrEmpty(LastGamePlayTime_msecStr)){
				string decodeLastGamePlayTime_msecStr = EncryptionUtil.DesDecryption_String(LastGamePlayTime_msecStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				long LastGamePlayTime_msec=System.Convert.ToInt64(decodeLastGamePlayTime_msecStr);
				return LastGamePlayTime_msec;
			}
			return 0;
		}
		/// <summary>
		/// The display id is DES-encoded before storage; the preceding getEncryptedUuid call only
		/// refreshes the cached uuid field.
		/// </summary>
		public void setDisplay_id(string display_ids){
				getEncryptedUuid();
				display_id=display_ids;
				string encodedDisplay_Id = EncryptionUtil.DesEncryption_string(display_id, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				PlayerPrefs.SetString("display_id", encodedDisplay_Id);
				PlayerPrefs.Save();			
		}
		/// <summary>
		/// Decrypts on every call and does not cache; a missing key yields an empty string.
		/// </summary>
		public string getDisplay_id(){
			string Display_id = PlayerPrefs.GetString ("display_id",string.Empty);
			if(!string.IsNullOrEmpty(Display_id)){
				string decodedDisplay_Id = EncryptionUtil.DesDecryption_String(Display_id, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				return decodedDisplay_Id;
			}
			return string.Empty;
		}
		/// <summary>
		/// Stored as plain text under "appVersion".
		/// </summary>
		public void setAppVersion(string appVersions){
			getAppVersion();
			appVersion=appVersions;
			PlayerPrefs.SetString("appVersion", appVersion);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// When no version has been saved, "0.0.0" is returned instead of an empty string.
		/// </summary>
		public string getAppVersion(){
			string AppVersion = PlayerPrefs.GetString ("appVersion",string.Empty);
			if(!string.IsNullOrEmpty(AppVersion)){
				return AppVersion;
			}
			return "0.0.0";
		}
		/// <summary>
		/// Written as given under "passWord"; the getter returns an empty string when absent.
		/// </summary>
		public void setPassWord(string passWords){
			getPassWord();
			passWord=passWords;
			PlayerPrefs.SetString("passWord", passWord);
			PlayerPrefs.Save();
		}
		public string getPassWord(){
			passWord = PlayerPrefs.GetString ("passWord",string.Empty);
			return passWord;
		}
		/// <summary>
		/// The name is written to the Unity log before being DES-encoded and stored under "name".
		/// </summary>
		public void setUserName(string names){
				Debug.Log("names = "+names);
				name = names;
				string nameStr = EncryptionUtil.DesEncryption_string(name, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				PlayerPrefs.SetString("name", nameStr);
				PlayerPrefs.Save();
		}
		/// <summary>
		/// The local variable name hides the field, so this getter returns the decrypted text
		/// without updating the cached name.
		/// </summary>
		public string getUserName(){
			string nameStr = PlayerPrefs.GetString("name",string.Empty);
			if(!string.IsNullOrEmpty(nameStr)){
				string name = EncryptionUtil.DesDecryption_String(nameStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				return name;
			}
			return string.Empty;
		}
	
		/// <summary>
		/// With overide false, levels is added to the current level; with true it replaces it. The
		/// result is clamped to UserExpManager's min and max level. Example: level 5 and
		/// setLevel(3) gives 8, unless the max level is lower, in which case the max is stored.
		/// </summary>
		public void setLevel(int levels , bool overide = false){
				if(level == int.MinValue){
					getLevel();
				}
				if (overide) {
					level = levels;
				} else {
					level += levels;
				}
				if(level > UserExpManager.GetInstance().getMaxLevel()){
					level = UserExpManager.GetInstance().getMaxLevel();
				}else if(level < UserExpManager.GetInstance().getMinLevel()){
					level = UserExpManager.GetInstance().getMinLevel();
				}
				string levelStr = EncryptionUtil.DesEncryption_int(level, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				PlayerPrefs.SetString("level", levelStr);
				PlayerPrefs.Save();
		}
		/// <summary>
		/// Defaults to level 1 when the key is missing.
		/// </summary>
		public int getLevel(){
			string levelStr = PlayerPrefs.GetString("level",string.Empty);
			if(!levelStr.Equals(string.Empty)){
				level = EncryptionUtil.DesDecryption_int(levelStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				level = 1;
			}
			return level;
		}
	
		/// <summary>
		/// totalCoins is added to the stored running total, and a result below zero is stored as 0.
		/// A result equal to int.MaxValue is also reset to 0.
		/// </summary>
		public void setTotalCoin(int totalCoins){
			if(totalCoin == int.MinValue){
				getTotalCoin();
			}
			totalCoin += totalCoins;
			if(totalCoin >= int.MaxValue){
				totalCoin = 0;
			}else if(totalCoin < 0){
				totalCoin = 0;
			}
			string totalCoinStr = EncryptionUtil.DesEncryption_int(totalCoin, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("totalCoin", totalCoinStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Missing key means a total of 0.
		/// </summary>
		public int getTotalCoin(){
			string totalCoinStr = PlayerPrefs.GetString("totalCoin",string.Empty);
			if(!totalCoinStr.Equals(string.Empty)){
				totalCoin = EncryptionUtil.DesDecryption_int(totalCoinStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				totalCoin = 0;
			}
			return totalCoin;
		}
	
	
		/// <summary>
		/// Adds coins (or replaces with isOveride true) and clamps to 0..99999. Example: 99990 + 20
		/// stores 99999, and 10 - 50 stores 0. It then posts to the server with only the gold flag
		/// set.
		/// </summary>
		public void setCoin(int coins , bool isOveride = false){
				if(coin == int.MinValue){
					getCoin();
				}
				if(isOveride){
					coin = coins;
				}else{
					coin += coins;
				}
				if(coin > 99999){
						coin = 99999;
				}else if(coin < 0){
						coin = 0;
				}
				string coinStr = EncryptionUtil.DesEncryption_int(coin, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				PlayerPrefs.SetString("coin", coinStr);
				PlayerPrefs.Save();
				// Posts through ShootUpAccessUtil.Instance with no null check, so that instance
				// must exist whenever coins change.
				ServerSaveUserInfo(false,false,true,false,false);
		}
		public int getCoin(){
			string coinStr = PlayerPrefs.GetString("coin",string.Empty);
			if(!coinStr.Equals(string.Empty)){
				coin = EncryptionUtil.DesDecryption_int(coinStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				coin = 0;
			}
			return coin;
		}
		/// <summary>
		/// Same running-total rule as setTotalCoin: distance is added, and a negative result is
		/// stored as 0.
		/// </summary>
		public void setMile_total(int mile_totals){
			if(mile_total == int.MinValue){
				getMile_total();
			}
			mile_total += mile_totals;
			if(mile_total >= int.MaxValue){
				mile_total = 0;
			}else if(mile_total < 0){
				mile_total = 0;
			}
			string mile_totalStr = EncryptionUtil.DesEncryption_int(mile_total, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("mile_total", mile_totalStr);
			PlayerPrefs.Save();
		}
		public int getMile_total(){
			string mile_totalStr = PlayerPrefs.GetString("mile_total",string.Empty);
			if(!mile_totalStr.Equals(string.Empty)){
				mile_total = EncryptionUtil.DesDecryption_int(mile_totalStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				mile_total = 0;
			}
			return mile_total;
		}
		/// <summary>
		/// Replaces the stored best distance and clamps it to 0..99999. It does no comparison with
		/// the old value, so the caller must pass a value only when it is a new best.
		/// </summary>
		public void setMile_HiScore(int mile_HiScores){
				if(mile_HiScore == int.MinValue){
					getMile_HiScore();
				}
				mile_HiScore = mile_HiScores;
				if(mile_HiScore > 99999){
						mile_HiScore = 99999;
				}else if(mile_HiScore < 0){
						mile_HiScore = 0;
				}
				string mile_HiScoreStr = EncryptionUtil.DesEncryption_int(mile_HiScore, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				PlayerPrefs.SetString("mile_HiScore", mile_HiScoreStr);
				PlayerPrefs.Save();
		}
		public int getMile_HiScore(){
			string mile_HiScoreStr = PlayerPrefs.GetString("mile_HiScore",string.Empty);
			if(!mile_HiScoreStr.Equals(string.Empty)){
				mile_HiScore = EncryptionUtil.DesDecryption_int(mile_HiScoreStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				mile_HiScore = 0;
			}
			return mile_HiScore;
		}
	
		/// <summary>
		/// Clamps the aircraft type to 0..99, stores it, and then posts with only the airframe flag
		/// set.
		/// </summary>
		public void setAirPlaneType(int airPlaneTypes){
			if(airPlaneType == int.MinValue){
				getAirPlaneType();
			}
			airPlaneType = airPlaneTypes;
			if(airPlaneType > 99){
				airPlaneType = 99;
			}else if(airPlaneType < 0){
				airPlaneType = 0;
			}
			string airPlaneTypeStr = EncryptionUtil.DesEncryption_int(airPlaneType, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("airPlaneType", airPlaneTypeStr);
			PlayerPrefs.Save();
			ServerSaveUserInfo(false,false,false,true,false);
		}
		/// <summary>
		/// A fresh install reports aircraft type 1.
		/// </summary>
		public int getAirPlaneType(){
			string airPlaneTypeStr = PlayerPrefs.GetString("airPlaneType",string.Empty);
			if(!airPlaneTypeStr.Equals(string.Empty)){
				airPlaneType = EncryptionUtil.DesDecryption_int(airPlaneTypeStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				airPlaneType = 1;
			}
			return airPlaneType;
		}
	
	
		/// <summary>
		/// Clamps to 0..99, stores, then posts with only the weapon flag set.
		/// </summary>
		public void setBulletLevel(int bulletLevels){
			if(bulletLevel == int.MinValue){
				getBulletLevel();
			}
			bulletLevel = bulletLevels;
			if(bulletLevel > 99){
				bulletLevel = 99;
			}else if(bulletLevel < 0){
				bulletLevel = 0;
			}
			string bulletLevelStr = EncryptionUtil.DesEncryption_int(bulletLevel, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("bulletLevel", bulletLevelStr);
			PlayerPrefs.Save();
			ServerSaveUserInfo(false,false,false,false,true);
		}
		public int getBulletLevel(){
			string bulletLevelStr = PlayerPrefs.GetString("bulletLevel",string.Empty);
			if(!bulletLevelStr.Equals(string.Empty)){
				bulletLevel = EncryptionUtil.DesDecryption_int(bulletLevelStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				bulletLevel = 0;
			}
			return bulletLevel;
		}
		/// <summary>
		/// The shot limit never goes below 30 or above 999; setBulletShotLimit(5) stores 30.
		/// </summary>
		public void setBulletShotLimit(int bulletShotLimits){
			if(bulletShotLimit == int.MinValue){
				getBulletShotLimit();
			}
			bulletShotLimit = bulletShotLimits;
			if(bulletShotLimit > 999){
				bulletShotLimit = 999;
			}else if(bulletShotLimit < 30){
				bulletShotLimit = 30;
			}
			string bulletShotLimitStr = EncryptionUtil.DesEncryption_int(bulletShotLimit, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("bulletShotLimit", bulletShotLimitStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Defaults to 30, matching the lower clamp in the setter.
		/// </summary>
		public int getBulletShotLimit(){
			string bulletShotLimitStr = PlayerPrefs.GetString("bulletShotLimit",string.Empty);
			if(!bulletShotLimitStr.Equals(string.Empty)){
				bulletShotLimit = EncryptionUtil.DesDecryption_int(bulletShotLimitStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				bulletShotLimit = 30;
			}
			return bulletShotLimit;
		}
		/// <summary>
		/// Clamped to 0..99999; the default read back when the key is missing is 100.
		/// </summary>
		public void setBulletNextGold(int bulletNextGolds){
			if(bulletNextGold == int.MinValue){
				getBulletNextGold();
			}
			bulletNextGold = bulletNextGolds;
			if(bulletNextGold > 99999){
				bulletNextGold = 99999;
			}else if(bulletNextGold < 0){
				bulletNextGold = 0;
			}
			string bulletNextGoldStr = EncryptionUtil.DesEncryption_int(bulletNextGold, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("bulletNextGold", bulletNextGoldStr);
			PlayerPrefs.Save();
		}
		public int getBulletNextGold(){
			string bulletNextGoldStr = PlayerPrefs.GetString("bulletNextGold",string.Empty);
			if(!bulletNextGoldStr.Equals(string.Empty)){
				bulletNextGold = EncryptionUtil.DesDecryption_int(bulletNextGoldStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				bulletNextGold = 100;
			}
			return bulletNextGold;
		}
		/// <summary>
		/// A free-form string, DES-encoded like the numeric fields but through the string routine.
		/// </summary>
		public void setBulletIncreasePoint(string bulletIncreasePoints){
			getBulletIncreasePoint();
			bulletIncreasePoint = bulletIncreasePoints;
			string bulletIncreasePointStr = EncryptionUtil.DesEncryption_string(bulletIncreasePoint, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("bulletIncreasePoint", bulletIncreasePointStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// The default text when nothing is saved is "+ 5".
		/// </summary>
		public string getBulletIncreasePoint(){
			string bulletIncreasePointStr = PlayerPrefs.GetString("bulletIncreasePoint",string.Empty);
			if(!bulletIncreasePointStr.Equals(string.Empty)){
				bulletIncreasePoint = EncryptionUtil.DesDecryption_String(bulletIncreasePointStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				bulletIncreasePoint = "+ 5";
			}
			return bulletIncreasePoint;
		}
	
		/// <summary>
		/// Clamped to 1..100, so 0 or a negative value becomes 1, which is also the default.
		/// </summary>
		public void setBulletType(int bulletTypes){
			if(bulletType == int.MinValue){
				getBulletType();
			}
			bulletType = bulletTypes;
			if(bulletType > 100){
				bulletType = 100;
			}else if(bulletType < 1){
				bulletType = 1;
			}
			string bulletTypeStr = EncryptionUtil.DesEncryption_int(bulletType, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("bulletType", bulletTypeStr);
			PlayerPrefs.Save();
		}
		public int getBulletType(){
			string bulletTypeStr = PlayerPrefs.GetString("bulletType",string.Empty);
			if(!bulletTypeStr.Equals(string.Empty)){
				bulletType = EncryptionUtil.DesDecryption_int(bulletTypeStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				bulletType = 1;
			}
			return bulletType;
		}
	
	
		//箱系

		public void setBoxBronze(int BoxBronze){
			// All four box counters share this pattern: they replace the count, clamp it to 0..99,
			// and store it under a capitalised key ("BoxBronze", "BoxSilver", "BoxGold",
			// "BoxDiamond") that differs from the field name.
			if(box_bronze == int.MinValue){
				getBoxBronze();
			}
			box_bronze = BoxBronze;
			if(box_bronze > 99){
				box_bronze = 99;
			}else if(box_bronze < 0){
				box_bronze = 0;
			}
			string BoxBronzeStr= EncryptionUtil.DesEncryption_int(box_bronze, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("BoxBronze", BoxBronzeStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// A missing key means no boxes of this tier.
		/// </summary>
		public int getBoxBronze(){
			string BoxBronzeStr = PlayerPrefs.GetString("BoxBronze",string.Empty);
			if(!BoxBronzeStr.Equals(string.Empty)){
				box_bronze = EncryptionUtil.DesDecryption_int(BoxBronzeStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				box_bronze = 0;
			}
			return box_bronze;
		}
		public void setBoxSilver(int BoxSilver){
			if(box_silver == int.MinValue){
				getBoxSilver();
			}
			box_silver = BoxSilver;
			if(box_silver > 99){
				box_silver = 99;
			}else if(box_silver < 0){
				box_silver = 0;
			}
			string BoxSilverStr= EncryptionUtil.DesEncryption_int(box_silver, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("BoxSilver", BoxSilverStr);
			PlayerPrefs.Save();
		}
		public int getBoxSilver(){
			string BoxSilverStr = PlayerPrefs.GetString("BoxSilver",string.Empty);
			if(!BoxSilverStr.Equals(string.Empty)){
				box_silver = EncryptionUtil.DesDecryption_int(BoxSilverStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				box_silver = 0;
			}
			return box_silver;
		}
		public void setBoxGold(int BoxGold){
			if(box_gold == int.MinValue){
				getBoxGold();
			}
			box_gold = BoxGold;
			if(box_gold > 99){
				box_gold = 99;
			}else if(box_gold < 0){
				box_gold = 0;
			}
			string BoxGoldStr= EncryptionUtil.DesEncryption_int(box_gold, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("BoxGold", BoxGoldStr);
			PlayerPrefs.Save();
		}
		public int getBoxGold(){
			string BoxGoldStr = PlayerPrefs.GetString("BoxGold",string.Empty);
			if(!BoxGoldStr.Equals(string.Empty)){
				box_gold = EncryptionUtil.DesDecryption_int(BoxGoldStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				box_gold = 0;
			}
			return box_gold;
		}
		public void setBoxDiamond(int BoxDiamond){
			if(box_diamond == int.MinValue){
				getBoxDiamond();
			}
			box_diamond = BoxDiamond;
			if(box_diamond > 99){
				box_diamond = 99;
			}else if(box_diamond < 0){
				box_diamond = 0;
			}
			string BoxDiamondStr= EncryptionUtil.DesEncryption_int(box_diamond, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("BoxDiamond", BoxDiamondStr);
			PlayerPrefs.Save();
		}
		public int getBoxDiamond(){
			string BoxDiamondStr = PlayerPrefs.GetString("BoxDiamond",string.Empty);
			if(!BoxDiamondStr.Equals(string.Empty)){
				box_diamond = EncryptionUtil.DesDecryption_int(BoxDiamondStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				box_diamond = 0;
			}
			return box_diamond;
		}
	
	
		/// <summary>
		/// Stores under "MaxCoin", with clamping bounds 0..9999.
		/// </summary>
		public void setMaxCoin(int maxCoin){
			if(maxCoin == int.MinValue){
				getMaxCoin();
			}
			maxCoin = maxCoin;
			if(maxCoin > 9999){
				maxCoin = 9999;
			}else if(maxCoin < 0){
				maxCoin = 0;
			}
			string MaxCoinStr= EncryptionUtil.DesEncryption_int(maxCoin, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("MaxCoin", MaxCoinStr);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Defaults to 0 when the key is empty.
		/// </summary>
		public int getMaxCoin(){
			string MaxCoinStr = PlayerPrefs.GetString("MaxCoin",string.Empty);
			if(!MaxCoinStr.Equals(string.Empty)){
				maxCoin = EncryptionUtil.DesDecryption_int(MaxCoinStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			}else{
				maxCoin = 0;
			}
			return maxCoin;
		}


		/// <summary>
		/// Collects the cardid of every entry in CardManager's haveCards, serialises them as
		/// {"cards":["id",...]} with MiniJSON, DES-encodes the text and stores it under
		/// "haveAllCard". The server copy is sent only when a ShootUpAccessUtil instance exists.
		/// </summary>
		public void SaveHaveCards(){
			List<string> cardids = new List<string>();
			foreach(CardManager.CardData card in CardManager.GetInstanse().haveCards){
				int cardid = card.cardid;
				cardids.Add(cardid.ToString());
			}
			
			Dictionary<string ,List<string>> dic = new Dictionary<string, List<string>> ();
			dic.Add("cards",cardids);
			string jsonString = Json.Serialize(dic);
			string EncryptionCardsStr = EncryptionUtil.DesEncryption_string(jsonString, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("haveAllCard",EncryptionCardsStr);
			PlayerPrefs.Save();
			if(ShootUpAccessUtil.Instance != null){
				ServerSaveCards();
			}
		}
		
		/// <summary>
		/// Rebuilds CardManager's owned cards from "haveAllCard". The default literal is stored
		/// plain and the saved form is encrypted, so the equality test below decides whether
		/// decryption is needed. haveCards is cleared first and refilled through AddCard(id,
		/// false), and the returned array holds those refilled cards.
		/// </summary>
		public CardManager.CardData[] LoadHaveCards(){
			string EncryptionCardsStr = PlayerPrefs.GetString ("haveAllCard", "{\"cards\":[]}");
			string DecodedCardsStr =  string.Empty;
			List<CardManager.CardData> resultCardDatas = new List<CardManager.CardData>();
			if(!string.IsNullOrEmpty(EncryptionCardsStr)){
				CardManager.GetInstanse().haveCards.Clear();
				// Only a string other than the default literal is decrypted. An unsaved player
				// therefore parses the plain empty list.
				if(!EncryptionCardsStr.Equals("{\"cards\":[]}")){
					DecodedCardsStr = EncryptionUtil.DesDecryption_String(EncryptionCardsStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
					
				}else{
					DecodedCardsStr = "{\"cards\":[]}";
				}
				Debug.Log(DecodedCardsStr);
				Debug.Log("CardManager.testcardlist.Count.ToString () = "+CardManager.testcardlist.Count.ToString ());
				// Deserialize returns a dictionary whose "cards" entry is a list of objects. Each
				// must be a string, which holds because SaveHaveCards writes ids with ToString().
				IDictionary dic = (IDictionary)Json.Deserialize(DecodedCardsStr);
				IList cardList = (IList)dic["cards"];
				if(cardList != null){
					foreach(string card in cardList){
						string id = card;
						if(!string.IsNullOrEmpty(id)){
							// int.Parse throws if a stored id is not a number. Example:
							// ["12","40"] results in AddCard(12,false) and AddCard(40,false).
							CardManager.GetInstanse().AddCard(int.Parse(id),false);
						}
					}
				}
				resultCardDatas.AddRange(CardManager.GetInstanse().haveCards);
			}
			return resultCardDatas.ToArray();
		}

		/// <summary>
		/// Mirrors SaveHaveCards for aircraft: the airFrameId values are serialised as
		/// {"planes":[...]}, encrypted, stored under "haveAllPlanes" and posted when
		/// ShootUpAccessUtil exists.
		/// </summary>
		public void SaveHavePlanes(){
			
			List<string> planeIds = new List<string>();
			foreach(PlaneManager.PlaneData plane in PlaneManager.GetInstance().haveAirFrameList){
				planeIds.Add(plane.airFrameId.ToString());
			}
			
			Dictionary<string ,List<string>> dic = new Dictionary<string, List<string>> ();
			dic.Add("planes",planeIds);
			string jsonString = Json.Serialize(dic);
			string EncryptionPlanesStr = EncryptionUtil.DesEncryption_string(jsonString, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
			PlayerPrefs.SetString("haveAllPlanes",EncryptionPlanesStr);
			PlayerPrefs.Save();
			if(ShootUpAccessUtil.Instance != null){
				ServerSavePlanes();
			}
		}
		
		/// <summary>
		/// Clears PlaneManager's haveAirFrameList and refills it through AddPlane(id, false) from
		/// the saved list. It uses the same plain-default and encrypted-saved split as
		/// LoadHaveCards.
		/// </summary>
		public PlaneManager.PlaneData[] LoadHavePlanes(){
			
			string EncryptionPlanesStr = PlayerPrefs.GetString ("haveAllPlanes", "{\"planes\":[]}");
			string DecodedPlanesStr =  string.Empty;
			if(!string.IsNullOrEmpty(EncryptionPlanesStr)){
				PlaneManager.GetInstance().haveAirFrameList.Clear();
				if(!EncryptionPlanesStr.Equals("{\"planes\":[]}")){
					DecodedPlanesStr = EncryptionUtil.DesDecryption_String(EncryptionPlanesStr, EncryptionUtil.Seckey(), EncryptionUtil.Ivkey());
				}else{
					DecodedPlanesStr = "{\"planes\":[]}";
				}
				Debug.Log(DecodedPlanesStr);
				IDictionary dic = (IDictionary)Json.Deserialize(DecodedPlanesStr);
				IList planes = (IList)dic["planes"];
				if(planes != null){
					foreach(string plane in planes){
						string id = plane;
						if(!string.IsNullOrEmpty(id)){
							PlaneManager.GetInstance().AddPlane(int.Parse(id), false);
						}
					}
				}
				
			}
			// Logs each loaded plane id, then returns a snapshot array of the refilled list.
			foreach(PlaneManager.PlaneData plane in PlaneManager.GetInstance().haveAirFrameList){
				Debug.Log(" Plane : "+plane.airFrameId +":");
			}
			
			return PlaneManager.GetInstance().haveAirFrameList.ToArray();
		}
	
		/// <summary>
		/// Reads "deck-N" as plain JSON under the key "ids". The default text has only a "cards"
		/// key, so dic["ids"] yields null through the non-generic IDictionary indexer, and the
		/// method returns null. Returning null means no usable deck, and callers must handle it.
		/// </summary>
		public CardManager.CardData[] LoadDeck(int deckNo){
			string deckJsonString = PlayerPrefs.GetString("deck-" + deckNo.ToString(),"{\"cards\":[]}");
			// Three slots; slot i mirrors position i in the saved list, and slots with empty or
			// unknown ids stay null.
			CardManager.CardData[] deckCards = new CardManager.CardData[3];
			if(!string.IsNullOrEmpty(deckJsonString)){
				Debug.Log(deckJsonString);
				IDictionary dic = (IDictionary)Json.Deserialize(deckJsonString);
				IList cardList = (IList)dic["ids"];
				if(cardList != null){
					for(int i = 0 ; i < cardList.Count ; i++){
						string id = (string)cardList[i];
						if(!string.IsNullOrEmpty(id)){
							// A "0" in any position marks the whole deck as unset, so the method
							// returns null instead of a partial array.
							if(id.Equals("0")){
								return null;
							}
							CardManager.CardData card = CardManager.GetInstanse().SeachCard(int.Parse(id), true);
							if(card == null){
								deckCards[i] = null;
							}else{
								// The saved value is a card type. The concrete card is looked up
								// as type*10 plus the owned card's level; for example, type 12 at
								// level 3 looks up card 123 with the second SeachCard flag false.
								int forceCardId = int.Parse(id) * 10 + card.getLevel();
								CardManager.CardData forceCard = CardManager.GetInstanse().SeachCard(forceCardId,false);
								deckCards[i] = forceCard;
							}
						}
					}
				}else{
					return null;
				}
			}
			return deckCards;
		}

		/// <summary>
		/// Stores each card's cardType, not its cardid, as text under "ids", without encryption.
		/// LoadDeck later expands these types back into level-specific cards.
		/// </summary>
		public void SaveDeck(int deckNo ,CardManager.CardData[] deckCards){
			List<string> cardTypes = new List<string>();
			for(int i = 0 ; i < deckCards.Length ; i++){
				CardManager.CardData card = deckCards[i];
				int cardType = card.cardType;
				cardTypes.Add(cardType.ToString());
			}
			
			Dictionary<string ,List<string>> decks = new Dictionary<string, List<string>> ();
			decks.Add("ids",cardTypes);
			string jsonString = Json.Serialize(decks);

			PlayerPrefs.SetString("deck-" + deckNo.ToString(), jsonString);
			PlayerPrefs.Save();
		}
		/// <summary>
		/// Same storage as the CardData overload but from raw type numbers; saving {0,0,0} writes
		/// ["0","0","0"], which LoadDeck reads back as null.
		/// </summary>
		public void SaveDeck(int deckNo ,int[] deckCards){
			List<string> cardTypes = new List<string>();
			foreach (int i in deckCards) {
				cardTypes.Add(i.ToString());
			}
			
			Dictionary<string ,List<string>> decks = new Dictionary<string, List<string>> ();
			decks.Add("ids",cardTypes);
			string jsonString = Json.Serialize(decks);
			
			PlayerPrefs.SetString("deck-" + deckNo.ToString(), jsonString);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// The master data text is stored as given, with no encoding, under "cardMasterData".
		/// </summary>
		public void setCardMasterData(string cardMasterDatas){
				getCardMasterData();
				cardMasterData=cardMasterDatas;
				PlayerPrefs.SetString("cardMasterData", cardMasterData);
				PlayerPrefs.Save();
		}
		public string getCardMasterData(){
			cardMasterData = PlayerPrefs.GetString ("cardMasterData",string.Empty);
			return cardMasterData;
		}
	
		/// <summary>
		/// The deck-open flags are forced to 0 or 1 and stored with SetInt, unencoded; any value
		/// above 1 becomes 1.
		/// </summary>
		public void setIsOpenDeck1(int isOpenDeck1s){
			if(isOpenDeck1 == int.MinValue){
				getIsOpenDeck1();
			}
			isOpenDeck1 = isOpenDeck1s;
			if(isOpenDeck1 > 1){
				isOpenDeck1 = 1;
			}else if(isOpenDeck1 < 0){
				isOpenDeck1 = 0;
			}
			PlayerPrefs.SetInt("isOpenDeck1", isOpenDeck1);
			PlayerPrefs.Save();
	   }
		/// <summary>
		/// A missing key means the deck is closed (0).
		/// </summary>
		public int getIsOpenDeck1(){
			isOpenDeck1 = PlayerPrefs.GetInt("isOpenDeck1", 0);
			return isOpenDeck1;
		}
	
		public void setIsOpenDeck2(int isOpenDeck2s){
			if(isOpenDeck2 == int.MinValue){
				getIsOpenDeck2();
			}
			isOpenDeck2 = isOpenDeck2s;
			if(isOpenDeck2 > 1){
				isOpenDeck2 = 1;
			}else if(isOpenDeck2 < 0){
				isOpenDeck2 = 0;
			}
			PlayerPrefs.SetInt("isOpenDeck2", isOpenDeck2);
			PlayerPrefs.Save();
		}
		public int getIsOpenDeck2(){
			isOpenDeck2 = PlayerPrefs.GetInt("isOpenDeck2", 0);
			return isOpenDeck2;
		}
	
		public void setIsOpenDeck3(int isOpenDeck3s){
			if(isOpenDeck3 == int.MinValue){
				getIsOpenDeck3();
			}
			isOpenDeck3 = isOpenDeck3s;
			if(isOpenDeck3 > 1){
				isOpenDeck3 = 1;
			}else if(isOpenDeck3 < 0){
				isOpenDeck3 = 0;
			}
			PlayerPrefs.SetInt("isOpenDeck3", isOpenDeck3);
			PlayerPrefs.Save();
		}
		public int getIsOpenDeck3(){
			isOpenDeck3 = PlayerPrefs.GetInt("isOpenDeck3", 0);
			return isOpenDeck3;
		}
	
		/// <summary>
		/// The timestamp is kept as decimal text. The getter reads "0" by default and parses with
		/// Convert.ToInt64, which throws on non-numeric text.
		/// </summary>
		public void SetLastUseTime_Deck0(long time){			
			GetLastUseTime_Deck0();
			lastUseTime_Deck0 = time;
			PlayerPrefs.SetString("lastUseTime_Deck0",lastUseTime_Deck0.ToString());
			PlayerPrefs.Save ();    //ここでSave
		}
		/// <summary>
		/// Returns the stored value without touching the public lastUseTime_Deck0 field.
		/// </summary>
		public long GetLastUseTime_Deck0(){
			string DateTimeStr = PlayerPrefs.GetString ("lastUseTime_Deck0","0");
			long time = System.Convert.ToInt64 (DateTimeStr);
			return time;
		}
	
		/// <summary>
		/// Same storage pattern as deck 0, under "lastUseTime_Deck1".
		/// </summary>
		public void SetLastUseTime_Deck1(long time){			
			GetLastUseTime_Deck1();
			lastUseTime_Deck1 = time;
			PlayerPrefs.SetString("lastUseTime_Deck1",lastUseTime_Deck1.ToString());
			PlayerPrefs.Save ();    //ここでSave
		}
		public long GetLastUseTime_Deck1(){
			string DateTimeStr = PlayerPrefs.GetString ("lastUseTime_Deck1","0");
			long time = Convert.ToInt64 (DateTimeStr);
			return time;
		}
	
		/// <summary>
		/// Same storage pattern as deck 0, under "lastUseTime_Deck2".
		/// </summary>
		public void SetLastUseTime_Deck2(long time){			
			GetLastUseTime_Deck2();
			lastUseTime_Deck2 = time;
			PlayerPrefs.SetString("lastUseTime_Deck2",lastUseTime_Deck2.ToString());
			PlayerPrefs.Save ();    //ここでSave
		}
		public long GetLastUseTime_Deck2(){
			string DateTimeStr = PlayerPrefs.GetString ("lastUseTime_Deck2","0");
			long time = System.Convert.ToInt64 (DateTimeStr);
			return time;
		}
	
		/// <summary>
		/// Stored raw with SetInt and read back with a default of 0; no clamping is applied.
		/// </summary>
		public void setStartTips(int StartTips){
			PlayerPrefs.SetInt("StartTips", StartTips);
			PlayerPrefs.Save();
		}
		public int getStartTips(){
			return PlayerPrefs.GetInt("StartTips",0);
		}

		/// <summary>
		/// Negative counts are stored as 0; otherwise the value is written unencoded with SetInt.
		/// </summary>
		public void setAchievementCount(int achievementCounts){
			if(achievementCount == int.MinValue){
				getAchievementCount();
			}
			achievementCount = achievementCounts;
			if(achievementCount > int.MaxValue){
				achievementCount = 0;
			}else if(achievementCount < 0){
				achievementCount = 0;
			}
			PlayerPrefs.SetInt("achievementCount", achievementCount);
			PlayerPrefs.Save();
		}
		public int getAchievementCount(){
			achievementCount = PlayerPrefs.GetInt("achievementCount", 0);
			return achievementCount;
		}	
	
		/// <summary>
		/// The four master-version setters share one rule: a negative version becomes 0, and the
		/// value is stored with SetInt and read back with a default of 0.
		/// </summary>
		public void setCardMasterVersion(int cardMasterVersions){
			if(cardMasterVersion == int.MinValue){
				getCardMasterVersion();
			}
			cardMasterVersion = cardMasterVersions;
			if(cardMasterVersion > int.MaxValue){
				cardMasterVersion = 0;
			}else if(cardMasterVersion < 0){
				cardMasterVersion = 0;
			}
			PlayerPrefs.SetInt("cardMasterVersion", cardMasterVersion);
			PlayerPrefs.Save();
		}
		public int getCardMasterVersion(){
			cardMasterVersion = PlayerPrefs.GetInt("cardMasterVersion", 0);
			return cardMasterVersion;
		}
	
		public void setWeaponMasterVersion(int weaponMasterVersions){
			if(weaponMasterVersion == int.MinValue){
				getWeaponMasterVersion();
			}
			weaponMasterVersion = weaponMasterVersions;
			if(weaponMasterVersion > int.MaxValue){
				weaponMasterVersion = 0;
			}else if(weaponMasterVersion < 0){
				weaponMasterVersion = 0;
			}
			PlayerPrefs.SetInt("weaponMasterVersion", weaponMasterVersion);
			PlayerPrefs.Save();
		}
		public int getWeaponMasterVersion(){
			weaponMasterVersion = PlayerPrefs.GetInt("weaponMasterVersion", 0);
			return weaponMasterVersion;
		}
		public void setAirFrameMasterVersion(int airFrameMasterVersions){
			if(airFrameMasterVersion == int.MinValue){
				getAirFrameMasterVersion();
			}
			airFrameMasterVersion = airFrameMasterVersions;
			if(airFrameMasterVersion > int.MaxValue){
				airFrameMasterVersion = 0;
			}else if(airFrameMasterVersion < 0){
				airFrameMasterVersion = 0;
			}
			PlayerPrefs.SetInt("airFrameMasterVersion", airFrameMasterVersion);
			PlayerPrefs.Save();
		}
		public int getAirFrameMasterVersion(){
			airFrameMasterVersion = PlayerPrefs.GetInt("airFrameMasterVersion", 0);
			return airFrameMasterVersion;
		}
		public void setExpMasterVersion(int expMasterVersions){
			if(expMasterVersion == int.MinValue){
				getExpMasterVersion();
			}
			expMasterVersion = expMasterVersions;
			if(expMasterVersion > int.MaxValue){
				expMasterVersion = 0;
			}else if(expMasterVersion < 0){
				expMasterVersion = 0;
			}
			PlayerPrefs.SetInt("expMasterVersion", expMasterVersion);
			PlayerPrefs.Save();
		}
		public int getExpMasterVersion(){
			expMasterVersion = PlayerPrefs.GetInt("expMasterVersion", 0);
			return expMasterVersion;
		}
		#region サーバーへの通信
	
		/// <summary>
		/// Every server save posts to "/update/index/" with a form built by ConnectionUtil and its
		/// headers, and each reply goes through OnUserUpdate.
		/// </summary>
		public void ServerSaveCards(){
			ShootUpAccessUtil.Instance.Post("/update/index/",ConnectionUtil.UPDATE_FORM_cardInfo(),ConnectionUtil.AddHeaders(),(www) => {
				OnUserUpdate(www);
			});
		}
		public void ServerSavePlanes(){
			ShootUpAccessUtil.Instance.Post("/update/index/",ConnectionUtil.UPDATE_FORM_planeInfo(),ConnectionUtil.AddHeaders(),(www) => {
				OnUserUpdate(www);
			});
		}
		/// <summary>
		/// The flags reach UPDATE_FORM_userInfo in the order level, exp, gold, airframe, weapon;
		/// setCoin sets only gold, setAirPlaneType only airframe and setBulletLevel only weapon.
		/// </summary>
		public void ServerSaveUserInfo(bool level,bool exp,bool gold,bool airframe,bool weapon){
			ShootUpAccessUtil.Instance.Post("/update/index/",ConnectionUtil.UPDATE_FORM_userInfo(level,exp,gold,airframe,weapon),ConnectionUtil.AddHeaders(),(www) => {
				OnUserUpdate(www);
			});
		}
		/// <summary>
		/// The three flags are passed in this order to UPDATE_FORM_LaunchCount.
		/// </summary>
		public void ServerSaveHitPoint(bool hit_point_max,bool hit_point,bool last_recover_time){
			ShootUpAccessUtil.Instance.Post("/update/index/",ConnectionUtil.UPDATE_FORM_LaunchCount(hit_point_max,hit_point,last_recover_time),ConnectionUtil.AddHeaders(),(www) => {
				OnUserUpdate(www);
			});
		}
		public void ServerSaveTreasurebox(){
			ShootUpAccessUtil.Instance.Post("/update/index/",ConnectionUtil.UPDATE_FORM_treasureboxInfo(),ConnectionUtil.AddHeaders(),(www) => {
				OnUserUpdate(www);
			});
		}
		/// <summary>
		/// The deck id is handed to UPDATE_FORM_deckInfo unchanged.
		/// </summary>
		public void ServerSaveDeck(int id){
			ShootUpAccessUtil.Instance.Post("/update/index/",ConnectionUtil.UPDATE_FORM_deckInfo(id),ConnectionUtil.AddHeaders(),(www) => {
				OnUserUpdate(www);
			});
		}
		public void ServerSaveScoreChange(){
			ShootUpAccessUtil.Instance.Post("/update/index/", ConnectionUtil.UPDATE_FORM_ScoreChange(), ConnectionUtil.AddHeaders(), (www) =>{
				OnUserUpdate(www);
			});
		}
		
		
		public void OnUserUpdate(WWW www){
			if(string.IsNullOrEmpty(www.error)){
				Debug.Log("upDateOK: "+www.text);
			}else{
				Debug.Log("upDateError("+ (www.responseHeaders.ContainsKey("STATUS") ? www.responseHeaders["STATUS"] : string.Empty)+"): "+www.error);
				foreach(KeyValuePair<string,string> entry in www.responseHeaders){
					Debug.Log(entry.Key.ToString()+" -> "+entry.Value.ToString());
					// Any header value containing "503" loads MaintenanceScene; the loop keeps
					// going, so several matching headers each trigger the load.
					if (entry.Value.ToString().IndexOf ("503") != -1) {
						Application.LoadLevel("MaintenanceScene");
					}
				}
			}
			// The WWW object is disposed after both the success and error branches, so it must not
			// be used after this handler returns.
			www.Dispose();
		}
		#endregion
	}
