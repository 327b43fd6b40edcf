using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// Opens the game as the Unity player would: at a level scene, through the game's preload chain, then prints the log.
public static class Program {
	public static void Main() {
		Host.echoLog = true;
		StartScenes.Register("peaks");
		string save = Path.Combine(Host.dataPath, "playerInfo.dat");
		Console.WriteLine("== " + save + (File.Exists(save) ? " is there from an earlier run" : " is not there yet"));
		Host.LoadScene("peaks");
		Console.WriteLine("== scene peaks");
		string scene = "peaks";
		for (int frame = 0; frame < 10; frame++) {
			Host.Step();
			if (SceneManager.GetActiveScene().name != scene) Console.WriteLine("== scene " + (scene = SceneManager.GetActiveScene().name));
		}
		Console.WriteLine("== " + GameManager.Instance.getAlaviite());
		// The game saves at each round's end; this start plays no round, so it saves as one would.
		GameManager.Instance.Save();
	}
}
