using System;
using System.IO;
using UnityEngine;

// Opens the game as the Unity player would: at a level scene, through the game's preload chain, then prints the log.
public static class Program {
	public static void Main() {
		Host.echoLog = true;
		StartScenes.Register("peaks");
		string save = Path.Combine(Host.dataPath, "playerInfo.dat");
		Console.WriteLine("== " + save + (File.Exists(save) ? " is there from an earlier run" : " is not there yet"));
		Host.LoadScene("peaks");
		Host.Step(10);
		Console.WriteLine("== " + GameManager.Instance.getAlaviite());
		// The game saves at each round's end; this start plays no round, so it saves as one would.
		GameManager.Instance.Save();
	}
}
