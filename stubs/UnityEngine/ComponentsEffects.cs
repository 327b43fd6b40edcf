// Stand-in for UnityEngine.ParticleSystem and the legacy Animation component: nothing is drawn or animated; they keep what is set on them.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class ParticleSystem : Component {
		internal bool isPlaying;
		internal int emitted;
		internal bool emissionEnabled = true;
		internal float emissionRate = 10f;

		// A view on this system's emission settings: setting a value through it changes the system.
		public EmissionModule emission { get { return new EmissionModule(this); } }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		// Counts the particles asked for; none are simulated.
		public void Emit(int count) { if (count > 0) emitted += count; }

		public struct EmissionModule {
			readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system) { m_System = system; }

			public bool enabled {
				get { return m_System.emissionEnabled; }
				set { m_System.emissionEnabled = value; }
			}

			public MinMaxCurve rateOverTime {
				get { return new MinMaxCurve { constantMax = m_System.emissionRate }; }
				set { m_System.emissionRate = value.constantMax; }
			}

			// The older name of rateOverTime.
			public MinMaxCurve rate {
				get { return rateOverTime; }
				set { rateOverTime = value; }
			}
		}

		// Only the constant form is kept: the value is its constantMax.
		public struct MinMaxCurve {
			public float constantMax { get; set; }
		}
	}

	public sealed class Animation : Behaviour {
		// Kept per clip name; a copy made by Instantiate starts with its own states, as Unity's are made at run time.
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal string playing;

		public AnimationState this[string name] {
			get {
				if (!states.TryGetValue(name, out AnimationState state)) {
					state = new AnimationState(name);
					states[name] = state;
				}
				return state;
			}
		}

		public bool Play(string animation) {
			playing = animation;
			return true;
		}

		public void CrossFade(string animation, float fadeLength) { playing = animation; }
	}

	public sealed class AnimationState {
		internal readonly string name;

		internal AnimationState(string name) { this.name = name; }

		public float speed { get; set; } = 1f;
	}
}
