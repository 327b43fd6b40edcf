// Stand-in for Steamworks.NET's SteamUtils: the one fixed app id of the in-memory Steam stand-in.
namespace Steamworks
{
	public static class SteamUtils
	{
		private const uint StandInAppId = 1;

		public static AppId_t GetAppID()
		{
			return new AppId_t(StandInAppId);
		}
	}
}
