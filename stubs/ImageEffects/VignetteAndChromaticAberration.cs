// Stand-in for Unity Standard Assets' VignetteAndChromaticAberration image effect: a component to enable or disable, no rendering.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class VignetteAndChromaticAberration : MonoBehaviour {
	}
}
