// Stand-in for the Unity engine: Screen, Cursor, QualitySettings and RenderSettings as plain settings
// (a 1920x1080 full screen by default), and EngineHost.ResetDisplay, which puts them back to those defaults.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }

		public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };

		/// <summary>
		/// This list is fixed at three entries, while Unity reports the modes the monitor supports.
		/// </summary>
		public static Resolution[] resolutions => new[]
		{
			new Resolution { width = 1280, height = 720, refreshRate = 60 },
			new Resolution { width = 1600, height = 900, refreshRate = 60 },
			currentResolution,
		};

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static int masterTextureLimit { get; set; }
	}

	public static class RenderSettings
	{
		public static float ambientIntensity { get; set; } = 1f;
	}

	public static partial class EngineHost
	{
		internal static void ResetDisplay()
		{
			Screen.SetResolution(1920, 1080, true);
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			QualitySettings.antiAliasing = QualitySettings.masterTextureLimit = 0;
			QualitySettings.vSyncCount = 1;
			RenderSettings.ambientIntensity = 1f;
		}
	}
}
