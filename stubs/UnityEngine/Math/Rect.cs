// Stand-in for UnityEngine.Rect: a 2D rectangle given by its corner (x, y), width and height.

namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		internal float xMin => x;
		internal float yMin => y;
		internal float xMax => x + width;
		internal float yMax => y + height;

		internal Vector2 position => new Vector2(x, y);
		internal Vector2 size => new Vector2(width, height);
		internal Vector2 center => new Vector2(x + width * 0.5f, y + height * 0.5f);

		// Inside when xMin <= p.x < xMax and yMin <= p.y < yMax.
		internal bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		internal bool Contains(Vector3 point) => Contains(new Vector2(point.x, point.y));

		public override string ToString()
		{
			return "(x:" + NumberFormat.Fixed(x, "F2") + ", y:" + NumberFormat.Fixed(y, "F2") + ", width:" + NumberFormat.Fixed(width, "F2") + ", height:" + NumberFormat.Fixed(height, "F2") + ")";
		}
	}
}
