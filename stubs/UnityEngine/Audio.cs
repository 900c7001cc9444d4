// Stand-in for the Unity engine: AudioClip and AudioSource. Nothing is heard; a source plays while a clip it started
// (by Play or PlayOneShot) has time left on Time.time, or for ever if it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		AudioClip() { }

		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		float level = 1f, clipEnd, oneShotEnd, pausedAt;
		bool playing, paused;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get => level; set => level = Mathf.Clamp01(value); }
		public bool isPlaying => !paused && (playing && (loop || Time.time < clipEnd) || Time.time < oneShotEnd);

		public void Play()
		{
			playing = clip;
			paused = false;
			clipEnd = Time.time + (playing ? clip.length : 0f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			// volumeScale is ignored here; Unity scales the one shot's volume by it.
			if (clip) oneShotEnd = System.Math.Max(oneShotEnd, Time.time + clip.length);
		}

		public void Stop()
		{
			playing = paused = false;
			oneShotEnd = 0f;
		}

		public void Pause()
		{
			if (paused) return;
			paused = true;
			pausedAt = Time.time;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			clipEnd += Time.time - pausedAt;
			oneShotEnd += Time.time - pausedAt;
		}
	}
}
