// Stand-in for the Unity engine: renderers, materials, lights, canvases, particle systems and textures, as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material[] materials { get; set; } = { new Material() };
		/// <summary>
		/// Gives the first material itself in this stub, while Unity's getter makes a copy for this
		/// renderer and returns that.
		/// </summary>
		public Material material { get => materials[0]; set => materials = new[] { value }; }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public Vector3 GetPosition(int index) => positions[index];

		public void SetPosition(int index, Vector3 position)
		{
			positions = (Vector3[])positions.Clone(); // a fresh copy: clones never share it
			positions[index] = position;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : Color.white;
		public void SetColor(string name, Color value) => colors[name] = value;
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
	}

	public class Canvas : Behaviour { }

	public class CanvasRenderer : Component
	{
		float alpha = 1f;

		public float GetAlpha() => alpha;
		public void SetAlpha(float alpha) => this.alpha = alpha;
	}

	public class ParticleSystem : Component
	{
		float duration = 5f, playedAt;
		bool playing;

		public bool loop { get; set; } = true;
		public bool isPlaying => playing && (loop || Time.time < playedAt + duration);
		public MainModule main => new MainModule { system = this };

		public void Play()
		{
			playing = true;
			playedAt = Time.time;
		}

		public void Stop() => playing = false;

		public struct MainModule
		{
			internal ParticleSystem system;

			public float duration { get => system.duration; set => system.duration = value; }
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class MovieTexture : Texture { }
}
