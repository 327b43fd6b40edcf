// Stand-in for EZ Camera Shake: the scripts only import its namespace (GameManager.cs), so it holds just the type name.
namespace EZCameraShake {
	public class CameraShaker : UnityEngine.MonoBehaviour { }
}
