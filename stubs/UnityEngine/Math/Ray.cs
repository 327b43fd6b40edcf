// Stand-in for UnityEngine.Ray: a half-line with an origin and a normalised direction.
using System.Globalization;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		/// <summary>
		/// origin, direction and GetPoint are internal here, though Unity makes them public.
		/// </summary>
		internal Vector3 origin
		{
			get => m_Origin;
			set => m_Origin = value;
		}

		internal Vector3 direction
		{
			get => m_Direction;
			set => m_Direction = value.normalized;
		}

		internal Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", m_Origin, m_Direction);
		}
	}
}
