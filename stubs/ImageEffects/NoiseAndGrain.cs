// Stand-in for Unity Standard Assets' NoiseAndGrain image effect: a component to enable or disable, no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class NoiseAndGrain : MonoBehaviour {
	}
}
