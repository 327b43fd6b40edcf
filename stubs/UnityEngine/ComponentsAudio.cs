// Stand-in for UnityEngine's audio (AudioClip, AudioSource, AudioListener): no sound is made; a source keeps its settings and whether it plays.
namespace UnityEngine {
	// A sound asset; the stand-in holds no samples.
	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour {
		float m_Volume = 1f;

		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public bool ignoreListenerVolume { get; set; }
		public bool isPlaying { get; private set; }

		// Unity keeps a source's volume between 0 and 1.
		public float volume {
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		// A disabled or inactive source does not play, and a source without a clip has nothing to play.
		public void Play() {
			if (!enabled || !gameObject.activeInHierarchy) {
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			isPlaying = clip != null;
		}

		public void Stop() { isPlaying = false; }

		// Disabling the source or its object stops it, as in Unity.
		void OnDisable() { isPlaying = false; }
	}

	public sealed class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
	}
}
