// Stand-in for the Google Play Games plug-in: signed out until DoSignIn; each call is logged.
using UnityEngine;

public static class GoogleGamesBinding
{
	internal static bool signedIn;

	public static bool GetIsSignedIn() { return signedIn; }

	public static void DoSignIn()
	{
		signedIn = true;
		Debug.Log("Google Play Games: signed in");
	}

	public static void DoShowAllAchievements() { Debug.Log("Google Play Games: show achievements"); }

	public static void DoUnlockAchievementImmediate(string achievementId) { Debug.Log("Google Play Games: unlock " + achievementId); }
}
