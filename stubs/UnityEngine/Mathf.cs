// Stand-in for the Unity engine: Mathf, written from the game's calls; real maths with Unity's conventions.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		internal const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) => MathF.Abs(f);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Pow(float f, float p) => MathF.Pow(f, p);

		// Unity's order of tests, so a min above max gives what Unity gives.
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		internal static float Clamp01(float value) => Clamp(value, 0f, 1f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		public static float PingPong(float t, float length)
		{
			float r = Clamp(t - MathF.Floor(t / (length * 2f)) * length * 2f, 0f, length * 2f);
			return length - MathF.Abs(r - length);
		}
	}
}
