/*
 * Holds the saved sound effect and music volume levels.
 */
using System;

[Serializable]
class AudioData {
	public float sfxVolume;
	public float musicVolume;
}
