// Stand-in for UnityEngine.Camera: nothing is rendered; a perspective camera that turns screen points into rays.
namespace UnityEngine {
	public sealed class Camera : Behaviour {
		// Vertical field of view in degrees, Unity's default.
		internal float fieldOfView = 60f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}

		// From the camera's position through the screen point (pixels from the bottom left; z is not used).
		public Ray ScreenPointToRay(Vector3 pos) {
			float width = Mathf.Max(1, Screen.width), height = Mathf.Max(1, Screen.height);
			float tanHalf = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = (pos.x / width * 2f - 1f) * tanHalf * width / height;
			float y = (pos.y / height * 2f - 1f) * tanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
		}
	}
}
