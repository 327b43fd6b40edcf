// Stand-in for Steamworks.NET's plain types: ids, handles and result enums that the game's Steam code passes around.
namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidParam = 2,
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
	}

	/// <summary>An application id; the stand-in has one, given by SteamUtils.GetAppID().</summary>
	public struct AppId_t
	{
		internal readonly uint m_AppId;

		internal AppId_t(uint appId)
		{
			m_AppId = appId;
		}
	}

	/// <summary>A game id built from an app id; as a ulong it equals the app id, as the answers' m_nGameID.</summary>
	public struct CGameID
	{
		private readonly ulong m_GameID;

		public CGameID(AppId_t appId)
		{
			m_GameID = appId.m_AppId;
		}

		public static explicit operator ulong(CGameID id)
		{
			return id.m_GameID;
		}
	}

	/// <summary>The handle of one asynchronous call; its answer comes to the CallResult set on it.</summary>
	public struct SteamAPICall_t
	{
		internal readonly ulong m_SteamAPICall;

		internal SteamAPICall_t(ulong call)
		{
			m_SteamAPICall = call;
		}
	}

	/// <summary>The handle of one leaderboard, one per board name.</summary>
	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
	}
}
