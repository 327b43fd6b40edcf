// Stand-in for UnityEngine.UI (Image, Text): nothing is drawn; they keep their colour and text.
namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color { get; set; } = Color.white;
	}

	public class Text : Behaviour {
		public string text { get; set; } = "";
		// Unity's default colour for a new Text.
		public Color color { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
	}
}
