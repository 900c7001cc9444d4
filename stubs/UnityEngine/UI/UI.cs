// Stand-in for the Unity engine: the UI widgets (UnityEngine.UI) as plain state. Nothing is drawn; the host calls the
// handlers that Unity's UI would call when the player uses a widget.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		// No tween: the CanvasRenderer takes the alpha the fade aims at.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
			(GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>()).SetAlpha(alpha);
	}

	public class Image : Graphic
	{
		float fill = 1f;

		public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Slider : MonoBehaviour
	{
		float current;

		public float value { get => current; set => current = Mathf.Clamp01(value); }
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn { get; set; }
	}

	public class Dropdown : MonoBehaviour
	{
		int current;

		public List<OptionData> options { get; set; } = new List<OptionData>();

		// As in Unity: clamped to the options, and left as it is while there are none.
		public int value { get => current; set => current = options.Count == 0 ? current : Math.Clamp(value, 0, options.Count - 1); }

		public void Show() { }
		public void Hide() { }

		public class OptionData
		{
			public OptionData(string text) { this.text = text; }

			public string text { get; set; }
		}
	}
}
