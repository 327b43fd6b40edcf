// Stand-in for UnityEngine's text components (TextMesh, GUIText): nothing is drawn; they keep their text and colour.
namespace UnityEngine {
	public sealed class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public sealed class GUIText : Behaviour {
		public string text { get; set; } = "";
	}
}
