/*
 * Holds string constants used as achievement IDs, read by name from other classes; TitleLogoPanel
 * passes the two site-link ones to GoogleGamesBinding.DoUnlockAchievementImmediate.
 */
using UnityEngine;

public class CommonString 
{
	//実績用のID一覧
	public const string achievementId_Tordanix= "YOUR_ACHIEVEMENT_ID_01";			//提携先サイト
	public const string achievementId_RalteTra	= "YOUR_ACHIEVEMENT_ID_02";			//公式サイト
	/// <summary>
	/// The milestone constants follow the steps 50 to 1000 in the trailing comments; callers refer
	/// to the constant, so changing a value here changes what every caller unlocks.
	/// </summary>
	public const string achievementId_50M = "YOUR_ACHIEVEMENT_ID_03";			//50M達成
	public const string achievementId_100M = "YOUR_ACHIEVEMENT_ID_04";			//100M達成
	public const string achievementId_150M = "YOUR_ACHIEVEMENT_ID_05";			//150M達成
	public const string achievementId_200M = "YOUR_ACHIEVEMENT_ID_06";			//200M達成
	public const string achievementId_300M = "YOUR_ACHIEVEMENT_ID_07";			//300M達成
	public const string achievementId_400M = "YOUR_ACHIEVEMENT_ID_08";			//400M達成
	public const string achievementId_500M = "YOUR_ACHIEVEMENT_ID_09";			//500M達成
	public const string achievementId_600M = "YOUR_ACHIEVEMENT_ID_10";			//600M達成
	public const string achievementId_700M = "YOUR_ACHIEVEMENT_ID_11";			//700M達成
	public const string achievementId_800M = "YOUR_ACHIEVEMENT_ID_12";			//800M達成
	public const string achievementId_900M = "YOUR_ACHIEVEMENT_ID_13";			//900M達成
	public const string achievementId_1000M = "YOUR_ACHIEVEMENT_ID_14";			//1000M達成

}
