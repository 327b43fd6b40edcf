// Stand-in for UnityEngine.Mathf: Unity's float maths helpers, computed for real.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, where all of these members are public, PI, Deg2Rad, Rad2Deg, NegativeInfinity,
	/// Epsilon and most of the functions are internal here, so code outside this assembly can reach
	/// only the public ones: Infinity, Pow, Abs, Floor, Ceil, Round, FloorToInt, Clamp, Clamp01,
	/// Lerp, MoveTowards, PingPong and SmoothDamp.
	/// </summary>
	public static class Mathf
	{
		internal const float PI = (float)Math.PI;
		internal const float Deg2Rad = (float)(Math.PI / 180.0);
		internal const float Rad2Deg = (float)(180.0 / Math.PI);
		public const float Infinity = float.PositiveInfinity;
		internal const float NegativeInfinity = float.NegativeInfinity;
		internal static readonly float Epsilon = float.Epsilon;

		internal static float Sin(float f) => (float)Math.Sin(f);
		internal static float Cos(float f) => (float)Math.Cos(f);
		internal static float Tan(float f) => (float)Math.Tan(f);
		internal static float Asin(float f) => (float)Math.Asin(f);
		internal static float Acos(float f) => (float)Math.Acos(f);
		internal static float Atan(float f) => (float)Math.Atan(f);
		internal static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		internal static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		internal static float Exp(float power) => (float)Math.Exp(power);
		internal static float Log(float f) => (float)Math.Log(f);
		internal static float Log(float f, float p) => (float)Math.Log(f, p);
		internal static float Log10(float f) => (float)Math.Log10(f);

		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int value) => Math.Abs(value);

		public static float Floor(float f) => (float)Math.Floor(f);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		// Halves go to the even neighbour, as in Unity.
		public static float Round(float f) => (float)Math.Round(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		internal static int CeilToInt(float f) => (int)Math.Ceiling(f);
		internal static int RoundToInt(float f) => (int)Math.Round(f);

		// 1 for zero and positive values, -1 for negative ones.
		internal static float Sign(float f) => f >= 0f ? 1f : -1f;

		internal static float Min(float a, float b) => a < b ? a : b;
		internal static int Min(int a, int b) => a < b ? a : b;
		internal static float Max(float a, float b) => a > b ? a : b;
		internal static int Max(int a, int b) => a > b ? a : b;

		internal static float Min(params float[] values)
		{
			if (values == null || values.Length == 0)
				return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] < m)
					m = values[i];
			return m;
		}

		internal static int Min(params int[] values)
		{
			if (values == null || values.Length == 0)
				return 0;
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] < m)
					m = values[i];
			return m;
		}

		internal static float Max(params float[] values)
		{
			if (values == null || values.Length == 0)
				return 0f;
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > m)
					m = values[i];
			return m;
		}

		internal static int Max(params int[] values)
		{
			if (values == null || values.Length == 0)
				return 0;
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
				if (values[i] > m)
					m = values[i];
			return m;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static float Clamp01(float value) => Clamp(value, 0f, 1f);

		// True when the two differ by less than a millionth of the larger, or by a few of the smallest floats.
		internal static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		internal static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;

		// Where value lies between a and b, as a fraction clamped to [0, 1].
		internal static float InverseLerp(float a, float b, float value)
		{
			if (a == b)
				return 0f;
			return Clamp01((value - a) / (b - a));
		}

		internal static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = t * t * (3f - 2f * t);
			return from + (to - from) * t;
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Sign(target - current) * maxDelta;
		}

		// t wrapped into [0, length).
		internal static float Repeat(float t, float length)
		{
			return Clamp(t - Floor(t / length) * length, 0f, length);
		}

		// t bouncing between 0 and length.
		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		// Shortest signed difference from current to target, in degrees in (-180, 180].
		internal static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
				delta -= 360f;
			return delta;
		}

		internal static float LerpAngle(float a, float b, float t)
		{
			return a + DeltaAngle(a, b) * Clamp01(t);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		// Critically damped spring toward target, stepped by deltaTime (the exponential decay approximated
		// by 1 / (1 + k + 0.48 k^2 + 0.235 k^3)); the speed is limited to maxSpeed and it never overshoots.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float k = omega * deltaTime;
			float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);

			float goal = target;
			float maxOffset = maxSpeed * smoothTime;
			float offset = Clamp(current - target, -maxOffset, maxOffset);
			target = current - offset;

			float temp = (currentVelocity + omega * offset) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float result = target + (offset + temp) * decay;

			// Never pass the goal: stop there, at rest, instead.
			if (goal - current > 0f == result > goal)
			{
				result = goal;
				currentVelocity = 0f;
			}
			return result;
		}
	}
}
