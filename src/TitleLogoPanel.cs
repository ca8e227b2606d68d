/*
 * Each link button unlocks its achievement through Google Games and then opens the matching site
 * in the browser.
 */
using UnityEngine;

public class TitleLogoPanel : MonoBehaviour {

	public string chogeurl = "https://games.example/";
	public string cygameurl = "http://partner.example/";

	public void OpenGarvevikLink()
	{
		//リンク先をプレイしたと仮定して100%解除する
		GoogleGamesBinding.DoUnlockAchievementImmediate( CommonString.achievementId_RalteTra );
		Application.OpenURL(chogeurl);
	}

	public void OpenTordanixLink()
	{
		//リンク先をプレイしたと仮定して100%解除する
		GoogleGamesBinding.DoUnlockAchievementImmediate( CommonString.achievementId_Tordanix );
		Application.OpenURL(cygameurl);
	}
}
