// Stand-ins for the namespaces of two plug-ins that ShootUpPlayer.cs imports and does not call:
// the social share connector and the localization library. A namespace exists only with a type in it.
namespace SocialConnector
{
	public static class SocialConnector { }
}

namespace SmartLocalization
{
	public static class LanguageManager { }
}
