// Starts the program as a user does, on throwaway device and server folders.
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static string Folder() { return Directory.CreateTempSubdirectory("shootup-").FullName; }

	public static Session Start(string device = null, string server = null, bool maintenance = false, bool offline = false, bool rooted = false)
	{
		return new Session(device ?? Folder(), server ?? Folder(), maintenance, offline, rooted);
	}
}
