// Stand-in for UnityEngine's rendering assets and renderers (Shader, Material, textures, Graphics, Mesh, MeshFilter, MeshRenderer, SpriteRenderer, LineRenderer): nothing is drawn; they keep the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Shader : Object {
		internal Shader(string name) { m_Name = name; }

		// Any name is found: the stand-in has no shader code to miss.
		public static Shader Find(string name) { return new Shader(name); }
	}

	public class Material : Object {
		internal Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		internal Renderer owner;

		public Material(Shader shader) {
			this.shader = shader;
			colors["_Color"] = Color.white;
		}

		// A renderer's own copy of a shared material.
		internal Material(Material source, Renderer owner) {
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			mainTexture = source.mainTexture;
			m_Name = source.m_Name;
			this.owner = owner;
		}

		// The "_Color" property.
		public Color color {
			get { return colors["_Color"]; }
			set { colors["_Color"] = value; }
		}

		// The "_MainTex" property.
		public Texture mainTexture { get; set; }

		public bool HasProperty(string name) {
			return name == "_Color" || name == "_MainTex" || colors.ContainsKey(name) || floats.ContainsKey(name);
		}

		public void SetColor(string name, Color value) { colors[name] = value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class Texture : Object {
		internal readonly int width, height;

		internal Texture(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Texture2D : Texture {
		public Texture2D(int width, int height) : base(width, height) { }
	}

	public sealed class RenderTexture : Texture {
		internal RenderTexture(int width, int height) : base(width, height) { }
	}

	public static class Graphics {
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public sealed class Mesh : Object {
		Vector3[] m_Vertices = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		int[] m_Triangles = new int[0];
		internal Vector3[] normals = new Vector3[0];

		public Mesh() { }

		// The arrays are copied in and out, as Unity's are.
		public Vector3[] vertices {
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Vector2[] uv {
			get { return (Vector2[])m_Uv.Clone(); }
			set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public int[] triangles {
			get { return (int[])m_Triangles.Clone(); }
			set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
		}

		public void Clear() {
			m_Vertices = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Triangles = new int[0];
			normals = new Vector3[0];
		}

		// Each vertex gets the normalised sum of the normals of the triangles that use it.
		public void RecalculateNormals() {
			Vector3[] sum = new Vector3[m_Vertices.Length];
			for (int t = 0; t + 2 < m_Triangles.Length; t += 3) {
				int a = m_Triangles[t], b = m_Triangles[t + 1], c = m_Triangles[t + 2];
				if (a < 0 || b < 0 || c < 0 || a >= sum.Length || b >= sum.Length || c >= sum.Length) continue;
				Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				sum[a] += n;
				sum[b] += n;
				sum[c] += n;
			}
			for (int i = 0; i < sum.Length; i++) sum[i] = sum[i].normalized;
			normals = sum;
		}
	}

	public sealed class MeshFilter : Component {
		Mesh m_Mesh;

		// An empty mesh is made the first time one is asked for.
		public Mesh mesh {
			get {
				if (m_Mesh == null) m_Mesh = new Mesh();
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class SpriteRenderer : Renderer {
		public Color color { get; set; } = Color.white;
	}

	public sealed class LineRenderer : Renderer {
		// A new line has two points, (0,0,0) and (0,0,1), and width 1, as in Unity.
		internal Vector3[] positions = { Vector3.zero, Vector3.forward };
		internal float startWidth = 1f, endWidth = 1f;

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= positions.Length) {
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		// New points start at (0,0,0).
		public void SetVertexCount(int count) { Array.Resize(ref positions, Math.Max(0, count)); }

		public void SetWidth(float start, float end) {
			startWidth = start;
			endWidth = end;
		}
	}
}
