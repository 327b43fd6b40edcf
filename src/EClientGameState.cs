// The game's states as SteamStatsAndAchievements follows them.
public enum EClientGameState {
	k_EClientGameActive,
	k_EClientGameOver
}
