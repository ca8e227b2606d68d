// Starts the program as a user does, on throwaway device and server folders.
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static string Folder() { return Directory.CreateTempSubdirectory("shootup-").FullName; }

	public static Session Start(string device = null, string server = null, bool maintenance = false, bool offline = false, bool rooted = false, string scene = "SplashScene")
	{
		return new Session(device ?? Folder(), server ?? Folder(), maintenance, offline, rooted, scene);
	}

	/// <summary>From the splash, a new user of that name through title_1; answers what the last wait logged.</summary>
	public static string Register(Session s, string name)
	{
		s.Do("touch 1 1");
		s.Do("wait 2");
		s.Do("type title_1/userNameInput " + name);
		s.Do("tap title_1/Submit");
		return s.Do("wait 2");
	}
}
