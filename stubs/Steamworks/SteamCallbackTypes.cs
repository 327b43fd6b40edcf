// Stand-in for Steamworks.NET's callback structs: the answers the in-memory Steam stand-in delivers on SteamAPI.RunCallbacks.
namespace Steamworks
{
	/// <summary>Answer to SteamUserStats.RequestCurrentStats.</summary>
	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	/// <summary>Answer to SteamUserStats.StoreStats.</summary>
	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	/// <summary>Sent by SteamUserStats.StoreStats for each achievement unlocked since the last store; max progress 0 means unlocked.</summary>
	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	/// <summary>Answer to SteamUserStats.FindLeaderboard.</summary>
	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	/// <summary>Answer to SteamUserStats.UploadLeaderboardScore.</summary>
	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
	}

	/// <summary>The overlay opening or closing; the stand-in has no overlay, so it never sends one.</summary>
	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	/// <summary>A player count answer; the stand-in has no call that asks for it, so it never sends one.</summary>
	public struct NumberOfCurrentPlayers_t
	{
		public byte m_bSuccess;
		public int m_cPlayers;
	}
}
