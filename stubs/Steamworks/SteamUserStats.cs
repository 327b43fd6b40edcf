// Stand-in for Steamworks.NET's SteamUserStats: stats, achievements and leaderboards kept in memory, no Steam client.
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>
	/// The "stored" values stand for the Steam server and last for the whole process; the local values are
	/// what SetStat/SetAchievement change. RequestCurrentStats copies stored to local, StoreStats local to
	/// stored. There is no stats schema: every name counts as registered (an int stat, a float stat or an
	/// achievement, by the first call that sets it), with 0 or not achieved until set.
	/// </summary>
	public static class SteamUserStats
	{
		private static readonly Dictionary<string, int> s_intStats = new Dictionary<string, int>();
		private static readonly Dictionary<string, float> s_floatStats = new Dictionary<string, float>();
		private static readonly HashSet<string> s_achieved = new HashSet<string>();

		private static readonly Dictionary<string, int> s_storedIntStats = new Dictionary<string, int>();
		private static readonly Dictionary<string, float> s_storedFloatStats = new Dictionary<string, float>();
		private static readonly HashSet<string> s_storedAchieved = new HashSet<string>();

		private static readonly Dictionary<string, ulong> s_leaderboards = new Dictionary<string, ulong>();
		private static readonly Dictionary<ulong, int> s_bestScores = new Dictionary<ulong, int>();

		private static ulong GameID()
		{
			return (ulong)new CGameID(SteamUtils.GetAppID());
		}

		/// <summary>Loads the stored stats and achievements into the local ones; answers UserStatsReceived_t.</summary>
		public static bool RequestCurrentStats()
		{
			lock (SteamAPI.Sync)
			{
				Copy(s_storedIntStats, s_intStats);
				Copy(s_storedFloatStats, s_floatStats);
				s_achieved.Clear();
				s_achieved.UnionWith(s_storedAchieved);
				SteamAPI.Post(new UserStatsReceived_t { m_nGameID = GameID(), m_eResult = EResult.k_EResultOK });
			}
			return true;
		}

		/// <summary>Commits the local values to the stored ones; answers UserStatsStored_t, then one UserAchievementStored_t per achievement unlocked since the last store.</summary>
		public static bool StoreStats()
		{
			lock (SteamAPI.Sync)
			{
				ulong gameID = GameID();
				SteamAPI.Post(new UserStatsStored_t { m_nGameID = gameID, m_eResult = EResult.k_EResultOK });
				foreach (string name in s_achieved)
				{
					if (!s_storedAchieved.Contains(name))
					{
						SteamAPI.Post(new UserAchievementStored_t
						{
							m_nGameID = gameID,
							m_rgchAchievementName = name,
							m_nCurProgress = 0,
							m_nMaxProgress = 0,
						});
					}
				}
				Copy(s_intStats, s_storedIntStats);
				Copy(s_floatStats, s_storedFloatStats);
				s_storedAchieved.Clear();
				s_storedAchieved.UnionWith(s_achieved);
			}
			return true;
		}

		/// <summary>False (and 0) only for a null name or a name already used as a float stat.</summary>
		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			lock (SteamAPI.Sync)
			{
				if (pchName == null || s_floatStats.ContainsKey(pchName))
					return false;
				s_intStats.TryGetValue(pchName, out pData);
				return true;
			}
		}

		/// <summary>False (and 0) only for a null name or a name already used as an int stat.</summary>
		public static bool GetStat(string pchName, out float pData)
		{
			pData = 0f;
			lock (SteamAPI.Sync)
			{
				if (pchName == null || s_intStats.ContainsKey(pchName))
					return false;
				s_floatStats.TryGetValue(pchName, out pData);
				return true;
			}
		}

		public static bool SetStat(string pchName, int nData)
		{
			lock (SteamAPI.Sync)
			{
				if (pchName == null || s_floatStats.ContainsKey(pchName))
					return false;
				s_intStats[pchName] = nData;
				return true;
			}
		}

		public static bool SetStat(string pchName, float fData)
		{
			lock (SteamAPI.Sync)
			{
				if (pchName == null || s_intStats.ContainsKey(pchName))
					return false;
				s_floatStats[pchName] = fData;
				return true;
			}
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			if (pchName == null)
				return false;
			lock (SteamAPI.Sync)
				pbAchieved = s_achieved.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (pchName == null)
				return false;
			lock (SteamAPI.Sync)
				s_achieved.Add(pchName);
			return true;
		}

		/// <summary>No display strings here: "name" gives the achievement's API name, any other key an empty string.</summary>
		public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
		{
			if (pchKey == "name" && pchName != null)
				return pchName;
			return string.Empty;
		}

		/// <summary>Clears the stats, local and stored, and the achievements too when asked.</summary>
		public static bool ResetAllStats(bool bAchievementsToo)
		{
			lock (SteamAPI.Sync)
			{
				s_intStats.Clear();
				s_floatStats.Clear();
				s_storedIntStats.Clear();
				s_storedFloatStats.Clear();
				if (bAchievementsToo)
				{
					s_achieved.Clear();
					s_storedAchieved.Clear();
				}
			}
			return true;
		}

		/// <summary>Answers LeaderboardFindResult_t with the board's handle (one per name, made on first use).</summary>
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			lock (SteamAPI.Sync)
			{
				LeaderboardFindResult_t result = new LeaderboardFindResult_t();
				ulong handle;
				if (pchLeaderboardName != null)
				{
					if (!s_leaderboards.TryGetValue(pchLeaderboardName, out handle))
					{
						handle = (ulong)s_leaderboards.Count + 1;
						s_leaderboards.Add(pchLeaderboardName, handle);
					}
					result.m_hSteamLeaderboard.m_SteamLeaderboard = handle;
					result.m_bLeaderboardFound = 1;
				}
				return SteamAPI.PostCall(result);
			}
		}

		/// <summary>
		/// Keeps the highest score per board; answers LeaderboardScoreUploaded_t with the uploaded score,
		/// m_bScoreChanged 1 when the kept score changed and rank 1. A handle FindLeaderboard never gave
		/// answers m_bSuccess 0. The details are not kept.
		/// </summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			lock (SteamAPI.Sync)
			{
				LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t();
				result.m_nScore = nScore;
				ulong handle = hSteamLeaderboard.m_SteamLeaderboard;
				if (handle != 0 && handle <= (ulong)s_leaderboards.Count)
				{
					int best;
					bool changed = !s_bestScores.TryGetValue(handle, out best) || nScore > best;
					if (changed)
						s_bestScores[handle] = nScore;
					result.m_bSuccess = 1;
					result.m_bScoreChanged = (byte)(changed ? 1 : 0);
					result.m_nGlobalRankNew = 1;
				}
				return SteamAPI.PostCall(result);
			}
		}

		/// <summary>The kept best score of the named board, or null while it has none (for the host).</summary>
		internal static int? BestScore(string pchLeaderboardName)
		{
			lock (SteamAPI.Sync)
			{
				ulong handle;
				int best;
				if (s_leaderboards.TryGetValue(pchLeaderboardName, out handle) && s_bestScores.TryGetValue(handle, out best))
					return best;
				return null;
			}
		}

		private static void Copy<TValue>(Dictionary<string, TValue> from, Dictionary<string, TValue> to)
		{
			to.Clear();
			foreach (KeyValuePair<string, TValue> pair in from)
				to.Add(pair.Key, pair.Value);
		}
	}
}
