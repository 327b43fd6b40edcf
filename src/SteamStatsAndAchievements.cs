/*
 * Keeps this game's Steam stats, achievements and leaderboards in step with play. When Steam
 * delivers stored stats, OnUserStatsReceived loads them into fields; at game over,
 * OnGameStateChange folds the finished run into totals and maxima and starts an upload. Update
 * then evaluates achievements, stores changed stats and drives leaderboard uploads one
 * asynchronous call at a time. For each board, Init looks it up by name, its handle is cached in
 * s_currentLeaderboard, the score is uploaded, and the result is credited before the next board is
 * looked up. Static flags shared by these steps record which boards are finished and whether a
 * call is pending.
 */
using UnityEngine;
using Steamworks;

using System;
using System.Collections;
using System.Threading;

class SteamStatsAndAchievements : MonoBehaviour
{
	/// <summary>
	/// Member names double as the achievement API names sent to Steam through ToString.
	/// </summary>
	private enum Achievement : int
	{
		ACH_BUSTED,
		ACH_ESCAPED,
		ACH_HUNDRED,
		ACH_ODOMETER,
		ACH_BIGMONEY,
		ACH_HOMERUN,
		ACH_LONGCHASE,
		ACH_HIGHRATIO,
    };

	private const ELeaderboardUploadScoreMethod s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
	/// <summary>
	/// One entry per achievement; the names and descriptions given here are replaced by Steam's
	/// display attributes once stats arrive.
	/// </summary>
	private Achievement_t[] m_Achievements = new Achievement_t[] {
		new Achievement_t(Achievement.ACH_BUSTED, "You got caught.", string.Empty),
		new Achievement_t(Achievement.ACH_ESCAPED, "You left the chase uncaught.", string.Empty),
		new Achievement_t(Achievement.ACH_HUNDRED, "You have achieved 100 getaways.", string.Empty),
		new Achievement_t(Achievement.ACH_ODOMETER, "You have driven million kilometers.", string.Empty),
		new Achievement_t(Achievement.ACH_BIGMONEY, "100 000 loot during one round.", string.Empty),
		new Achievement_t(Achievement.ACH_HOMERUN, "Take everything and escape.", string.Empty),
		new Achievement_t(Achievement.ACH_LONGCHASE, "Escape for 10 minutes.", string.Empty),
		new Achievement_t(Achievement.ACH_HIGHRATIO, "Achieve $1000/sec reward ratio.", string.Empty)
	};

	/// <summary>
	/// Handle of the board last found by Init. Uploads go to it, and s_initialized says whether it
	/// is currently valid.
	/// </summary>
	private static SteamLeaderboard_t s_currentLeaderboard;
	private static bool s_initialized = false;

	private static CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
	private static CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();

	/// <summary>
	/// uploadScore turns on Update's uploads after a game over. debugID names the board of the
	/// pending call, so its result can be credited to the right flag.
	/// </summary>
	private static bool uploadScore = false;
	private static string debugID = "board";
	
	/// <summary>
	/// There is one flag for each integer board. scoreUploaded is set once all three are done, and
	/// timeUploaded once the peaks time is done.
	/// </summary>
	private static bool ratioUploaded = false;
	private static bool rewardUploaded = false;
	private static bool robberyUploaded = false;
	
	private static bool scoreUploaded = false;
	private static bool timeUploaded = false;
	/// <summary>
	/// True while a find or upload call awaits its result. The upload methods return while it is
	/// set, so only one call is in flight and debugID stays correct.
	/// </summary>
	private static bool busy = false;
	
	// Our GameID
	private CGameID m_GameID;

	// Did we get the stats from Steam?
	private bool m_bRequestedStats;
	/// <summary>
	/// Set only by a successful OnUserStatsReceived. Until then, achievements are not evaluated and
	/// game state changes are ignored.
	/// </summary>
	private bool m_bStatsValid;

	// Should we store stats this frame?
	private bool m_bStoreStats;

	// Current Stat details
	private int m_nTotalGames;
	private int m_nTotalGamesBusted;
	private int m_nTotalGamesEscaped;
	private int m_nTotalRobbery;
	private int m_nTotalDistance;
	private int m_nTotalBulletsShot;
	
	private int m_nLevelsMastered;
	private float m_flTotalSecondsSurvived;
	private int m_nMaxMoney;
	private int m_nMaxRatio;

	private float m_flMaxSecondsPeaks;
	private float m_flAverageLifespan;

	// Persisted Achievement details
	class Achievement_t
	{
		public Achievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public bool m_bAchieved;

		/// <summary>
		/// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
		/// </summary>
		/// <param name="achievementID">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
		/// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
		/// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
		public Achievement_t(Achievement achievementID, string name, string desc)
		{
			m_eAchievementID = achievementID;
			m_strName = name;
			m_strDescription = desc;
			m_bAchieved = false;
		}
	}

	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;
	public Hashtable taulukko;
	
	void OnEnable()
	{
		if (!SteamManager.Initialized)
			return;

		// Cache the GameID for use in the Callbacks
		m_GameID = new CGameID(SteamUtils.GetAppID());

		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

		// These need to be reset to get the stats upon an Assembly reload in the editor.
		m_bRequestedStats = false;
		m_bStatsValid = false;
	}
	
	private static System.Threading.Timer timer1;
	
	private bool doRender = false;
	public GUISkin customGUI;

	
	/// <summary>
	/// Runs when an upload finishes. On success it marks the board named by debugID; completing all
	/// three integer boards sets scoreUploaded, and an upload made after that marks the peaks time.
	/// Unless both sets are done, s_initialized is cleared so the next board is looked up rather
	/// than uploaded to the old handle. A failure leaves the flags unchanged, so the same board is
	/// tried again.
	/// </summary>
	private static void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
	{
		if (!SteamManager.Initialized)
		{
			busy = false;
			return;
		}		

		string buf = string.Empty;
		if (failure)
			buf = "FAILURE";
		else
			buf = "SUCCESS";

		MyDebug.Log("LB: " + debugID + " / " + buf + " / Completed: " + pCallback.m_bSuccess + " / NewRank: " + pCallback.m_nGlobalRankNew + " / Score: " + pCallback.m_nScore + " / ScoreChanged: " + pCallback.m_bScoreChanged);
		
		if(!failure && pCallback.m_bSuccess != 0)
		{
			if(scoreUploaded && (!timeUploaded))
				timeUploaded = true;
			
			if(!scoreUploaded)
			{
				if(!ratioUploaded && (debugID == "ratio_max"))
					ratioUploaded = true;

				if(!rewardUploaded && (debugID == "reward_max"))
					rewardUploaded = true;
				
				if(!robberyUploaded && (debugID == "robbery_total"))
					robberyUploaded = true;
					
				if(ratioUploaded && rewardUploaded && robberyUploaded)
					scoreUploaded = true;

				Debug.Log(" scoreUploadReady:" + scoreUploaded);

			}
			
			if((!scoreUploaded) || (!timeUploaded))
				s_initialized = false; //needs re-init
		}

		busy = false;
	}

	/// <summary>
	/// timer1_Tick runs on a thread-pool thread, so the callbacks it pumps run off Unity's main
	/// thread.
	/// </summary>
	public static void InitTimer()
	{
		// Create a timer that invokes right away, then every second.
		TimerCallback tcb = timer1_Tick;
		timer1 = new System.Threading.Timer(tcb, null, 0, 1000);
	}

	private static void timer1_Tick(object state)
	{
		SteamAPI.RunCallbacks();
	}

	// Update is called once per frame
	void Update()
	{
		if (!SteamManager.Initialized)
		{
			return;
		}		
		
		// Boards are tried in a fixed order. busy makes every call after the first eligible one
		// return, so each frame starts at most one call.
		if(uploadScore)
		{
			if(!ratioUploaded)
				UpdateScoreInt("ratio_max", m_nMaxRatio);
			
			if(!robberyUploaded)
				UpdateScoreInt("robbery_total", m_nTotalRobbery);
			
			if(!rewardUploaded)
				UpdateScoreInt("reward_max", m_nMaxMoney);
			
			// busy is clear here only after all three integer boards are done, so the time upload
			// always comes last.
			if(MySceneLoader.loadedLevelName() == "peaks")
				UpdateScoreFloat("peaks_time");
		}
		
		if (!m_bRequestedStats)
		{
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}
			
			// If yes, request our stats
			bool bSuccess = SteamUserStats.RequestCurrentStats();

			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			m_bRequestedStats = bSuccess;
		}

		if (!m_bStatsValid)
			return;

		// Evaluate achievements
		foreach (Achievement_t achievement in m_Achievements)
		{
			if (achievement.m_bAchieved)
				continue;
			
			switch (achievement.m_eAchievementID)
			{
				case Achievement.ACH_BUSTED:
					if (m_nTotalGamesBusted != 0)
					{
						UnlockAchievement(achievement);
					}
					break;
					
				case Achievement.ACH_ESCAPED:
					if(m_nTotalGamesEscaped != 0)
					{
						UnlockAchievement(achievement);
					}
					break;
					
				case Achievement.ACH_HUNDRED:
					if(m_nTotalRobbery >= 100)
						UnlockAchievement(achievement);
					break;

				case Achievement.ACH_ODOMETER:
					if(m_nTotalDistance > 999999999)
						UnlockAchievement(achievement);
					break;
					
				case Achievement.ACH_BIGMONEY:
					if(m_nMaxMoney >= 100000)
						UnlockAchievement(achievement);
					break;
				
				case Achievement.ACH_HOMERUN:
					// Read from GameManager.Instance directly, unlike the other cases, which use
					// stored fields.
					if(GameManager.Instance.isHomerunDone())
						UnlockAchievement(achievement);
					break;
					
				case Achievement.ACH_LONGCHASE:
					// 600 seconds is ten minutes of the longest peaks chase.
					if(m_flMaxSecondsPeaks >= 600.0f)
						UnlockAchievement(achievement);
					break;

				case Achievement.ACH_HIGHRATIO:
					if(m_nMaxRatio >= 1000)
						UnlockAchievement(achievement);
					break;

				default:
					break;
			}
		}
		
		if (m_bStoreStats)
		{
			// NumGames is recomputed from the two outcome counts rather than kept from the value
			// Steam returned.
			m_nTotalGames = m_nTotalGamesEscaped + m_nTotalGamesBusted;
			
			// Evaluate stats/achievements
			SteamUserStats.SetStat("NumGames", m_nTotalGames);
			SteamUserStats.SetStat("NumGamesBusted", m_nTotalGamesBusted);
			SteamUserStats.SetStat("NumGamesEscaped", m_nTotalGamesEscaped);
			SteamUserStats.SetStat("TotalSecondsSurvived", m_flTotalSecondsSurvived);
			SteamUserStats.SetStat("NumBulletsShot", m_nTotalBulletsShot);
			SteamUserStats.SetStat("NumRobbery", m_nTotalRobbery);
			SteamUserStats.SetStat("NumDistance", m_nTotalDistance);
				
			// With no games played yet the average is 0. Example: 300 s over 4 games gives 75.
			m_flAverageLifespan = (m_nTotalGames > 0) ? m_flTotalSecondsSurvived/m_nTotalGames : 0f;
			SteamUserStats.SetStat("AverageLifespan", m_flAverageLifespan);
			SteamUserStats.SetStat("MaxMoney", m_nMaxMoney);
			SteamUserStats.SetStat("MaxRatio", m_nMaxRatio);
			SteamUserStats.SetStat("MaxSecondsPeaks", m_flMaxSecondsPeaks);
			
			
			
			// Store stats in the Steam database
			bool bSuccess = SteamUserStats.StoreStats();

			// If this failed, we never sent anything to the server, try
			// again later.
			m_bStoreStats = !bSuccess;
		}
	}
	
	/// <summary>
	/// Ignored until stats are valid, so a run that ends earlier is not counted. The Active state
	/// resets the upload state for a new run. GameOver adds the run to the totals, raises any
	/// beaten maxima, clears all five upload flags, and sets uploadScore and m_bStoreStats for
	/// Update to act on.
	/// </summary>
	public void OnGameStateChange(EClientGameState eNewState)
	{
		if(!m_bStatsValid)
			return;
		
		if(eNewState == EClientGameState.k_EClientGameActive)
		{
			Debug.Log("EClientGameState.k_EClientGameActive");
			
			s_initialized = false;
			uploadScore = false;
			
			scoreUploaded = false;
			timeUploaded = false;
			busy = false;
		}
		
		//submit current run to steam
		if(eNewState == EClientGameState.k_EClientGameOver)
		{
			Debug.Log("STATE SET: GAME OVER, tutorial:" + GameManager.Instance.isTutorial());
			if(GameManager.Instance.win)
				m_nTotalGamesEscaped += 1;
			else
				m_nTotalGamesBusted += 1;
			
			m_flTotalSecondsSurvived += (GameManager.Instance.getChaseTime());
			
			m_nTotalRobbery += GameManager.Instance.nRobberies();
			m_nTotalDistance += GameManager.Instance.nTotalDistance();
			m_nTotalBulletsShot += GameManager.Instance.getBullets();
			
			// Only the peaks level feeds the longest-chase record used by ACH_LONGCHASE.
			if(MySceneLoader.loadedLevelName() == "peaks")
			{
				if(GameManager.Instance.getChaseTime() > m_flMaxSecondsPeaks)
					m_flMaxSecondsPeaks = GameManager.Instance.getChaseTime();
			}			
			
			if(GameManager.Instance.getTotalReward() > m_nMaxMoney)
				m_nMaxMoney = GameManager.Instance.getTotalReward();
			
			if(GameManager.Instance.getRatio() > m_nMaxRatio)
				m_nMaxRatio = GameManager.Instance.getRatio();
		
			busy = false;
			scoreUploaded = false;
			timeUploaded = false;
			ratioUploaded = false;
			rewardUploaded = false;
			robberyUploaded = false;

		
			Debug.Log("UPLOAD STARTED");
			uploadScore = true;
			m_bStoreStats = true;
		}
	}
	
	/// <summary>
	/// Marks the achievement locally so Update skips it from now on, then sets it on Steam by its
	/// enum name.
	/// </summary>
	void UnlockAchievement(Achievement_t achievement)
	{
		achievement.m_bAchieved = true;
		SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
		
		m_bStoreStats = true;
	}

	/// <summary>
	/// Loads each achievement's state and display strings, then every stat into its field, and sets
	/// m_bStatsValid, which enables achievement checks and game-state handling. When GetAchievement
	/// fails, that entry keeps its constructed strings.
	/// </summary>
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		if (!SteamManager.Initialized)
			return;

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("Received stats and achievements from Steam\n");

				m_bStatsValid = true;

				// load achievements
				foreach (Achievement_t ach in m_Achievements)
				{
					bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
					if (ret)
					{
						ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
						ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
					}
					else
					{
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
					}
				}

				// load stats
				SteamUserStats.GetStat("NumGames", out m_nTotalGames);
				SteamUserStats.GetStat("NumGamesBusted", out m_nTotalGamesBusted);
				SteamUserStats.GetStat("NumGamesEscaped", out m_nTotalGamesEscaped);
				SteamUserStats.GetStat("NumRobbery", out m_nTotalRobbery);
				SteamUserStats.GetStat("NumDistance", out m_nTotalDistance);
				SteamUserStats.GetStat("TotalSecondsSurvived", out m_flTotalSecondsSurvived);
				SteamUserStats.GetStat("NumBulletsShot", out m_nTotalBulletsShot);
				SteamUserStats.GetStat("AverageLifespan", out m_flAverageLifespan);
				SteamUserStats.GetStat("MaxMoney", out m_nMaxMoney);
				SteamUserStats.GetStat("MaxRatio", out m_nMaxRatio);
				SteamUserStats.GetStat("MaxSecondsPeaks", out m_flMaxSecondsPeaks);
			}
			else
			{
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				Debug.Log("StoreStats - success");
			}
			else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// A max progress of zero reports an unlock; any other value is a progress notice.
			if (0 == pCallback.m_nMaxProgress)
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
	
	/// <summary>
	/// Starts an asynchronous lookup of the named board and sets busy until OnLeaderboardFindResult
	/// runs. s_initialized is cleared meanwhile, so nothing uploads to the old handle.
	/// </summary>
	public void Init(string myLeaderboardID)
	{
		 if (!SteamManager.Initialized)
		 	return;
		 
		MyDebug.Log("Initializing..." + myLeaderboardID);

		busy = true;
		s_initialized = false;
		 
       	SteamAPICall_t handle = SteamUserStats.FindLeaderboard(myLeaderboardID);
       	m_findResult.Set(handle, OnLeaderboardFindResult);
	}
	
	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
	{
		if (!SteamManager.Initialized)
			return;
		
		string buf = string.Empty;
		if (failure)
			buf = "FAILURE";
		else
			buf = "SUCCESS";

		MyDebug.Log("Leaderboard found: " + pCallback.m_bLeaderboardFound + " / leaderboardID: " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard + " --" + buf);
		// Only a board that was found counts as initialized; otherwise the next upload asks for it
		// again.
		s_currentLeaderboard = pCallback.m_hSteamLeaderboard;
		s_initialized = !failure && pCallback.m_bLeaderboardFound != 0;
		busy = false;
	}
	
	/// <summary>
	/// Uploads to s_currentLeaderboard only when a board is initialized. Otherwise it starts Init
	/// with levelID and returns, leaving the upload to a later frame after the lookup completes.
	/// With KeepBest, a better existing score stays in place.
	/// </summary>
	public void UpdateScoreInt(string levelID, int score)
	{
		if(scoreUploaded || busy)
			return;
		
		debugID = levelID;
		
		if(!SteamManager.Initialized || !s_initialized)
		{
			MyDebug.Log("Can't upload to the leaderboard " + levelID + " because isn't loaded yet");
			Init(levelID);
		}else{
			busy = true;
			MyDebug.Log("uploading score(" + score + ") to steam leaderboard (" + levelID +")");
			SteamAPICall_t scoreFind = SteamUserStats.UploadLeaderboardScore(s_currentLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, null, 0 );
	  		m_uploadResult.Set(scoreFind, OnLeaderboardUploadResult);
		}
	}
	
	public void UpdateScoreFloat(string levelID)
	{
		if(timeUploaded || busy)
			return;
		
		debugID = levelID;
		
		if(!SteamManager.Initialized ||!s_initialized)
		{
			MyDebug.Log("Can't upload to the leaderboard " + levelID + " because isn't loaded yet");
			Init(levelID);
		}else{
			busy = true;
			// Chase seconds become whole milliseconds: 75.4321 s gives 75432.
			float score = GameManager.Instance.getChaseTime();
			int scoreInt = (int)(score*1000.0f);
			MyDebug.Log("uploading score(" + scoreInt + ") to steam leaderboard (" + levelID +")");
			SteamAPICall_t scoreFind = SteamUserStats.UploadLeaderboardScore(s_currentLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, scoreInt, null, 0 );
	  		m_uploadResult.Set(scoreFind, OnLeaderboardUploadResult);
		}
	}

#region Steam general
	public void OnGUI()
	{
	}

	/// <summary>
	/// Draws a debug overlay of stats and achievements with immediate-mode GUI, so it must run
	/// during an OnGUI pass. Without Steam it shows only a notice.
	/// </summary>
	public void Render()
	{
		if (customGUI)
			GUI.skin = customGUI;
		
		if (!SteamManager.Initialized)
		{
			GUILayout.Label("Steamworks not Initialized");
			return;
		}

		GUI.Label (new Rect (Screen.width / 2 - 160, 4, 320, 20), "Currently logged in Steam: Mr./Mrs. " + GameManager.Instance.getPlayerName());
		GUI.Label (new Rect (Screen.width / 2 - 160, 24, 320, 20), "Press keyboard ZERO to disable debug HUD");
		
		GUILayout.Label("ThisRound_SecondsSurvived: " + GameManager.Instance.getChaseTime());

		GUILayout.Label("TotalGames: " + m_nTotalGames);
		GUILayout.Label("TotalGamesBusted: " + m_nTotalGamesBusted);
		GUILayout.Label("TotalGamesEscaped: " + m_nTotalGamesEscaped);

		GUILayout.Label("TotalSecondsSurvived: " + m_flTotalSecondsSurvived);
		GUILayout.Label("AverageLifespan: " + m_flAverageLifespan);
		GUILayout.Label("MaxSecondsPeaks: " + m_flMaxSecondsPeaks);
		
		GUILayout.BeginArea(new Rect(Screen.width - 300, 0, 300, Screen.height));
		foreach (Achievement_t ach in m_Achievements)
		{
			GUILayout.Label(ach.m_strName + " - " + ach.m_strDescription + "\nAchieved: " + ach.m_bAchieved);
			GUILayout.Space(2);
		}

		// FOR TESTING PURPOSES ONLY!
		if (GUILayout.Button("RESET STATS AND ACHIEVEMENTS"))
		{
			// Resets stats on Steam, and achievements too because of true, then requests fresh
			// values and clears the upload state as a new run would.
			SteamUserStats.ResetAllStats(true);
			SteamUserStats.RequestCurrentStats();
			OnGameStateChange(EClientGameState.k_EClientGameActive);
		}
		GUILayout.EndArea();

	}
#endregion
}
