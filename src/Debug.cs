/// <summary>
/// The game's own log wrapper. Being in the global namespace it stands before UnityEngine.Debug in
/// every script; it hands each line on to Unity's log, and tells whether debug mode is on.
/// </summary>
public static class Debug
{
	public static bool IsEnable()
	{
		return UnityEngine.Debug.isDebugBuild;
	}

	public static void Log(object message)
	{
		UnityEngine.Debug.Log(message);
	}

	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}
}

namespace ShootUpUtility
{
}

namespace CommonErrorCode
{
}
