/*
 * Records a PNG sequence by fixing the capture frame rate and saving a screenshot each frame into
 * a folder that did not exist before.
 */
using System;
using UnityEngine;
using System.IO;

[System.Serializable]
public class videoCapture : MonoBehaviour
{
	public string folder = "ScreenshotMovieOutput";
	public float frameRate = 25;
	public int sizeMultiplier = 1;
	string realFolder = string.Empty;

	public virtual void Start()
	{
		Time.captureFramerate = ((int) frameRate);
		realFolder = folder;
		int count = 1;
		// Appends 1, 2 and so on until the name is free; for example, if folder and folder1 exist,
		// folder2 is used.
		while (Directory.Exists(realFolder))
		{
			realFolder = folder + count;
			count++;
		}
		Directory.CreateDirectory(realFolder);
	}

	public virtual void Update()
	{
		var name = string.Format("{0}/shot {1:D04}.png", realFolder, Time.frameCount);
		Application.CaptureScreenshot(name, sizeMultiplier);
	}
}
