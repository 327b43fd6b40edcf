using System;
using UnityEngine;

// The scenes of the game's start, as their scene files would hold them: a level whose Preloader finds no
// GameManager, "blankLoader" with its BlankLoader, and "preload", whose Loader instantiates the managers.
public static class StartScenes {
	// gameManager lets a caller give the GameManager prefab more of its Inspector values.
	public static void Register(string level, Action<GameObject> gameManager = null) {
		Host.RegisterScene(level, () => new GameObject("Preloader").AddComponent<Preloader>());
		Host.RegisterScene("blankLoader", () => new GameObject("BlankLoader").AddComponent<BlankLoader>());
		Host.RegisterScene("preload", () => {
			Loader loader = new GameObject("Loader").AddComponent<Loader>();
			loader.gameManager = Host.Prefab("GameManager", prefab => {
				prefab.AddComponent<SteamStatsAndAchievements>();
				GameManager manager = prefab.AddComponent<GameManager>();
				manager.vehiclePaints = new[] { new Texture2D(64, 64), new Texture2D(64, 64), new Texture2D(64, 64) };
				gameManager?.Invoke(prefab);
			});
			loader.soundManager = Host.Prefab("SoundManager", prefab => {
				SoundManager sound = prefab.AddComponent<SoundManager>();
				sound.kanava = new[] { prefab.AddComponent<AudioSource>(), prefab.AddComponent<AudioSource>() };
				sound.overrideChannel = prefab.AddComponent<AudioSource>();
				sound.skidChannel = prefab.AddComponent<AudioSource>();
				sound.sfxSource = prefab.AddComponent<AudioSource>();
				sound.ambientSource = prefab.AddComponent<AudioSource>();
				sound.musicSource = prefab.AddComponent<AudioSource>();
				sound.speechSource = prefab.AddComponent<AudioSource>();
				sound.ambientStart = new AudioClip();
				sound.ambientCops = new AudioClip();
				sound.musicTrack = new[] { new AudioClip(), new AudioClip() };
				sound.startGetaway = sound.duringGetaway = sound.endGetaway = new[] { new AudioClip() };
			});
			loader.challengeManager = Host.Prefab("ChallengeManager", prefab => prefab.AddComponent<ChallengeManager>());
			loader.naviManager = Host.Prefab("NaviManager", prefab => prefab.AddComponent<NaviManager>());
			loader.upgradeManager = Host.Prefab("UpgradeManager", prefab => prefab.AddComponent<UpgradeManager>());
		});
	}
}
