// Stand-in for the Unity engine: PlayerPrefs, kept in memory, written by Save to the file at EngineHost.PrefsPath and
// read back from it at the next start.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(EngineHost.PrefsPath))
					foreach (string[] f in File.ReadAllLines(EngineHost.PrefsPath).Select(l => l.Split('\t', 3)))
						values[f[1]] = f[0] == "i" ? int.Parse(f[2]) : f[0] == "f" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
				return values;
			}
		}

		internal static void Clear(bool reload) => values = reload ? null : new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetFloat(string key, float value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;

		/// <summary>
		/// Writes a tab-separated text file at EngineHost.PrefsPath in this stub, while Unity keeps
		/// the prefs in storage chosen by the platform.
		/// </summary>
		public static void Save() => File.WriteAllLines(EngineHost.PrefsPath, Values.Select(p =>
			(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" + (p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : p.Value)));
	}
}
