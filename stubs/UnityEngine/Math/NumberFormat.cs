// Helper for the math stand-ins' ToString: fixed-point, invariant culture, no "-0.0" (as Unity prints).
using System.Globalization;

namespace UnityEngine
{
	internal static class NumberFormat
	{
		// f formatted with format (e.g. "F1"); a result that rounds to zero loses its minus sign.
		internal static string Fixed(float f, string format)
		{
			string s = f.ToString(format, CultureInfo.InvariantCulture);
			if (s.Length > 1 && s[0] == '-' && s.IndexOfAny(new[] { '1', '2', '3', '4', '5', '6', '7', '8', '9' }) < 0)
				return s.Substring(1);
			return s;
		}
	}
}
