// Stand-in for Steamworks.NET's SteamUserStats: stats, achievements and leaderboards kept in memory, no Steam client.
using System.Collections.Generic;

namespace Steamworks
{
	// The stored values stand for the Steam server and last for the process. RequestCurrentStats reads them into the
	// local values that SetStat and SetAchievement change, and StoreStats writes those back. Every name counts as
	// registered, at 0 or not achieved until set.
	public static class SteamUserStats
	{
		static readonly Dictionary<string, int> s_ints = new Dictionary<string, int>(), s_storedInts = new Dictionary<string, int>();
		static readonly Dictionary<string, float> s_floats = new Dictionary<string, float>(), s_storedFloats = new Dictionary<string, float>();
		static readonly HashSet<string> s_achieved = new HashSet<string>(), s_storedAchieved = new HashSet<string>();
		static readonly List<string> s_boards = new List<string>(); // a board's handle is its place here, from 1
		static readonly Dictionary<string, int> s_bestScores = new Dictionary<string, int>();

		static ulong GameID()
		{
			return (ulong)new CGameID(SteamUtils.GetAppID());
		}

		public static bool RequestCurrentStats()
		{
			s_ints.Clear();
			s_floats.Clear();
			s_achieved.Clear();
			foreach (KeyValuePair<string, int> stat in s_storedInts) s_ints[stat.Key] = stat.Value;
			foreach (KeyValuePair<string, float> stat in s_storedFloats) s_floats[stat.Key] = stat.Value;
			s_achieved.UnionWith(s_storedAchieved);
			SteamAPI.Post(new UserStatsReceived_t { m_nGameID = GameID(), m_eResult = EResult.k_EResultOK });
			return true;
		}

		// Answers UserStatsStored_t, then a UserAchievementStored_t for each achievement unlocked since the last store.
		public static bool StoreStats()
		{
			SteamAPI.Post(new UserStatsStored_t { m_nGameID = GameID(), m_eResult = EResult.k_EResultOK });
			foreach (string name in s_achieved)
				if (!s_storedAchieved.Contains(name))
					SteamAPI.Post(new UserAchievementStored_t { m_nGameID = GameID(), m_rgchAchievementName = name });
			foreach (KeyValuePair<string, int> stat in s_ints) s_storedInts[stat.Key] = stat.Value;
			foreach (KeyValuePair<string, float> stat in s_floats) s_storedFloats[stat.Key] = stat.Value;
			s_storedAchieved.UnionWith(s_achieved);
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			s_ints.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool GetStat(string pchName, out float pData)
		{
			s_floats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			s_ints[pchName] = nData;
			return true;
		}

		public static bool SetStat(string pchName, float fData)
		{
			s_floats[pchName] = fData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = s_achieved.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			s_achieved.Add(pchName);
			return true;
		}

		// No display strings here: "name" gives the achievement's API name, any other key nothing.
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
		{
			return pchKey == "name" ? pchName : string.Empty;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			s_ints.Clear();
			s_floats.Clear();
			s_storedInts.Clear();
			s_storedFloats.Clear();
			if (bAchievementsToo)
			{
				s_achieved.Clear();
				s_storedAchieved.Clear();
			}
			return true;
		}

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			if (!s_boards.Contains(pchLeaderboardName))
				s_boards.Add(pchLeaderboardName);
			LeaderboardFindResult_t result = new LeaderboardFindResult_t { m_bLeaderboardFound = 1 };
			result.m_hSteamLeaderboard.m_SteamLeaderboard = (ulong)(s_boards.IndexOf(pchLeaderboardName) + 1);
			return SteamAPI.PostCall(result);
		}

		// Keeps the highest score of each board.
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			string board = s_boards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
			int best;
			bool changed = !s_bestScores.TryGetValue(board, out best) || nScore > best;
			if (changed)
				s_bestScores[board] = nScore;
			return SteamAPI.PostCall(new LeaderboardScoreUploaded_t { m_bSuccess = 1, m_nScore = nScore, m_bScoreChanged = (byte)(changed ? 1 : 0), m_nGlobalRankNew = 1 });
		}

		// The best score a board keeps, or null while it has none (for the tests).
		internal static int? BestScore(string pchLeaderboardName)
		{
			int best;
			return s_bestScores.TryGetValue(pchLeaderboardName, out best) ? best : (int?)null;
		}
	}
}
