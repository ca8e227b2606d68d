/*
 * Checks where the splash leads: a touch goes to the title, a rooted device to the jailbreak error
 * scene.
 */
using Xunit;

public class SplashTests
{
	[Fact]
	public void ATapLeavesTheSplashForTheTitle()
	{
		using (Session s = Play.Start())
		{
			Assert.Contains("== scene TitleScene", s.Do("touch 10 10"));
		}
	}

	[Fact]
	public void ARootedDeviceGoesToTheJailbreakScene()
	{
		using (Session s = Play.Start(rooted: true))
		{
			// Searches what start already logged as well as the wait.
			Assert.Contains("== scene JailbreakErrorScene", string.Join("\n", s.Log) + s.Do("wait 1"));
		}
	}
}
