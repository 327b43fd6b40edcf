// Stand-in for UnityEngine.Bounds: an axis-aligned box given by its centre and extents, computed for real.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		internal Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		internal Vector3 center
		{
			get => m_Center;
			set => m_Center = value;
		}

		internal Vector3 size
		{
			get => m_Extents * 2f;
			set => m_Extents = value * 0.5f;
		}

		// Half the size.
		public Vector3 extents
		{
			get => m_Extents;
			set => m_Extents = value;
		}

		internal Vector3 min
		{
			get => m_Center - m_Extents;
			set => SetMinMax(value, max);
		}

		internal Vector3 max
		{
			get => m_Center + m_Extents;
			set => SetMinMax(min, value);
		}

		internal void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		// Grows the box to take in point.
		internal void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		// Grows the box to take in the whole of bounds.
		internal void Encapsulate(Bounds bounds)
		{
			SetMinMax(Vector3.Min(min, bounds.min), Vector3.Max(max, bounds.max));
		}

		// True when point is inside the box or on its surface.
		internal bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		// True when the two boxes overlap or touch.
		internal bool Intersects(Bounds bounds)
		{
			Vector3 lo = min, hi = max, olo = bounds.min, ohi = bounds.max;
			return lo.x <= ohi.x && hi.x >= olo.x
				&& lo.y <= ohi.y && hi.y >= olo.y
				&& lo.z <= ohi.z && hi.z >= olo.z;
		}

		// The point of the box nearest to point (point itself when inside).
		internal Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(
				Math.Clamp(point.x, lo.x, hi.x),
				Math.Clamp(point.y, lo.y, hi.y),
				Math.Clamp(point.z, lo.z, hi.z));
		}

		internal bool IntersectRay(Ray ray)
		{
			return IntersectRay(ray, out _);
		}

		// Slab test: the distance along the ray to where it enters the box (0 when it starts inside).
		internal bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			double tNear = double.NegativeInfinity, tFar = double.PositiveInfinity;
			for (int axis = 0; axis < 3; axis++)
			{
				double oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				double da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				double la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				double ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (Math.Abs(da) < 1e-12)
				{
					if (oa < la || oa > ha)
						return false;
					continue;
				}
				double t1 = (la - oa) / da, t2 = (ha - oa) / da;
				if (t1 > t2)
				{
					double swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > tNear) tNear = t1;
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar || tFar < 0.0)
					return false;
			}
			distance = (float)Math.Max(tNear, 0.0);
			return true;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
		}
	}
}
