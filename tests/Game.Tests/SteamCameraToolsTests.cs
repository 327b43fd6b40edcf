using System;
using Steamworks;
using UnityEngine;
using Xunit;

// J15 Steam stats, achievements and leaderboards; J18 camera and effects; J22 developer tools.
public class SteamCameraToolsTests {
	// The level as its scene file holds it: the Preloader, the player's spawn spot and a police car parked
	// far off; the player's car carries the arrest check.
	static void RegisterPeaks() {
		Host.RegisterScene("peaks", () => {
			new GameObject("Preloader").AddComponent<Preloader>();
			new GameObject("Spawn") { tag = "Respawn" };
			new GameObject("PlayerSpawn").AddComponent<PlayerSpawn2>();
			GameObject cop = new GameObject("Cop") { tag = "Enemy" };
			cop.AddComponent<BoxCollider>();
			cop.transform.position = Vector3.right * 1000f;
		});
		Host.RegisterScene("loading", () => new GameObject("LevelLoader").AddComponent<LevelLoader>());
	}

	static void StartGame() {
		RegisterPeaks();
		GameObject car = Host.Prefab("Car", prefab => {
			prefab.tag = "Player";
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<PoliceArrest>().arrestSymbol = Host.Prefab("ArrestSymbol");
		});
		Play.Start("peaks", manager => manager.GetComponent<GameManager>().vehicles = new[] { car });
		// The chase music the SoundManager prefab holds (the start's prefab gives none).
		SoundManager.Instance.musicTrack = new[] { new AudioClip() };
	}

	// A round in peaks: the cops are alerted, the police car reaches the player after the given seconds
	// and the arrest check busts them; returns the chase time.
	static float BustedRound(float escapeSeconds) {
		PlayerPrefs.SetString("CurrentLevel", "peaks");
		MySceneLoader.LoadLevel("loading");
		Host.Step(10);
		GameManager.Instance.AlertCops();
		Host.Seconds(escapeSeconds);
		GameObject.Find("Cop").transform.position = GameManager.Instance.playerTransform.position;
		for (int i = 0; i < 1000 && !GameManager.Instance.gameOver; i++) Host.Step();
		Host.Step(40);
		return GameManager.Instance.getChaseTime();
	}

	static float Stat(string name) {
		SteamUserStats.GetStat(name, out float value);
		return value;
	}

	static int IntStat(string name) {
		SteamUserStats.GetStat(name, out int value);
		return value;
	}

	[Fact]
	public void LostRoundStoresStatsUnlocksBustedAndUploadsBestScores() {
		SteamUserStats.ResetAllStats(true);
		string dir = Play.Fresh();
		int before = Host.LeaderboardScore("peaks_time") ?? 0;
		StartGame();
		float firstChase = BustedRound(5f);

		Assert.True(GameManager.Instance.gameOver);
		Assert.Equal(1, IntStat("NumGamesBusted"));
		Assert.Equal(firstChase, Stat("MaxSecondsPeaks"));
		SteamUserStats.GetAchievement("ACH_BUSTED", out bool busted);
		Assert.True(busted);
		int best = Math.Max(before, (int)(firstChase * 1000f));
		Assert.Equal(best, Host.LeaderboardScore("peaks_time"));
		Assert.NotNull(Host.LeaderboardScore("ratio_max"));
		Assert.NotNull(Host.LeaderboardScore("robbery_total"));
		Assert.NotNull(Host.LeaderboardScore("reward_max"));

		// A new run reads the stored stats back; its shorter chase keeps the longest one and the best score.
		Host.Reset();
		Host.dataPath = dir;
		StartGame();
		float secondChase = BustedRound(0f);

		Assert.True(secondChase < firstChase);
		Assert.Equal(2, IntStat("NumGamesBusted"));
		Assert.Equal(2, IntStat("NumGames"));
		Assert.Equal(firstChase, Stat("MaxSecondsPeaks"));
		Assert.Equal(best, Host.LeaderboardScore("peaks_time"));
		Assert.Empty(Host.Errors);
	}
}
