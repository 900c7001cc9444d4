// Stand-in for the Unity engine: Random, written from the game's calls; one System.Random that InitState reseeds.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float value => (float)rng.NextDouble();
		// Max exclusive; max below min gives a value in (max, min], as Unity does.
		public static int Range(int min, int max) => min + (int)(rng.NextDouble() * ((long)max - min));
		public static float Range(float min, float max) => min + (max - min) * value;

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
				while (Vector3.Dot(v, v) > 1f);
				return v;
			}
		}
	}
}
