using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J1: the preload chain makes each manager once, keeps them across scene loads and reads the save.
public class StartTests {
	[Fact]
	public void PreloadChainMakesEachManagerOnceAndKeepsThem() {
		Play.Fresh();
		Play.Start();
		Assert.Equal("preload", SceneManager.GetActiveScene().name);
		GameManager first = GameManager.Instance;

		MySceneLoader.LoadLevel("preload");
		Host.Step(5);

		Assert.Equal("preload", SceneManager.GetActiveScene().name);
		Assert.Same(first, GameManager.Instance);
		Assert.Single(Play.All<GameManager>());
		Assert.Single(Play.All<SoundManager>());
		Assert.Single(Play.All<ChallengeManager>());
		Assert.Single(Play.All<NaviManager>());
		Assert.Single(Play.All<UpgradeManager>());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SaveIsReadBackByTheNextStart() {
		string dir = Play.Fresh();
		Play.Start();
		// A save from before the "peaks" map was added: the next start adds the map.
		GameManager.Instance.maps.Remove("peaks");
		GameManager.Instance.GainMoney(750);
		Assert.True(File.Exists(Path.Combine(dir, "playerInfo.dat")));

		Host.Reset();
		Host.dataPath = dir;
		Play.Start();

		Assert.Equal(750, GameManager.Instance.getStashMoney());
		Assert.Equal("Martins Valley", GameManager.Instance.getMapNickname("peaks"));
	}
}
