// Stand-in for UnityEngine.Renderer: nothing is drawn; a renderer counts as seen while it is enabled, active and not
// hidden by the host (Host.SetVisible), and OnBecameVisible/OnBecameInvisible are sent when that changes.
// Like Unity, a renderer's material is its own copy of the material it shares with its clones.
namespace UnityEngine {
	public class Renderer : Component {
		bool m_Enabled = true;
		Material m_Material;
		internal bool hiddenByHost, wasVisible;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material material {
			get {
				if (m_Material == null) m_Material = new Material((Shader)null) { owner = this };
				else if (m_Material.owner != this) m_Material = new Material(m_Material, this);
				return m_Material;
			}
			set {
				m_Material = value;
				if (value != null) value.owner = this;
			}
		}

		internal bool isVisible { get { return m_Enabled && !hiddenByHost && !destroyed && gameObject.activeInHierarchy; } }

		internal static void CheckVisibility() {
			foreach (Component c in Engine.components.ToArray()) {
				if (!(c is Renderer r) || r.destroyed || r.gameObject.isAsset) continue;
				bool now = r.isVisible;
				if (now == r.wasVisible) continue;
				r.wasVisible = now;
				foreach (Component other in r.gameObject.components.ToArray())
					if (!other.destroyed) Messages.Call(other, now ? "OnBecameVisible" : "OnBecameInvisible", null, false);
			}
		}
	}
}
