// Stand-in for the Unity engine's audio: clips hold real samples, sources play them out, and each
// frame the mix of the playing sources goes to OnAudioFilterRead, as the engine's audio thread does.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class AudioSettings {
		public static int outputSampleRate => 44100;
	}

	public class AudioClip : Object {
		float[] data;
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

		/// <summary>offsetSamples counts frames: one sample for each channel.</summary>
		public bool SetData(float[] values, int offsetSamples) {
			Array.Copy(values, 0, data, offsetSamples * channels, Math.Min(values.Length, data.Length - offsetSamples * channels));
			return true;
		}

		public bool GetData(float[] values, int offsetSamples) {
			Array.Copy(data, offsetSamples * channels, values, 0, Math.Min(values.Length, data.Length - offsetSamples * channels));
			return true;
		}

		internal float Sample(int frame, int channel) => data[frame * channels + Math.Min(channel, channels - 1)];
	}

	public class AudioSource : Behaviour {
		class Voice { public AudioSource source; public AudioClip clip; public float volume = 1; public int frame; }
		static readonly List<Voice> voices = new List<Voice>();
		Voice main;
		bool temporary;
		public AudioClip clip;
		public float volume = 1;
		public bool playOnAwake = true;
		public bool isPlaying => main != null && voices.Contains(main);

		void OnEnable() {
			if (playOnAwake) Play();
		}

		public void Play() {
			Stop();
			if (clip == null) return;
			voices.Add(main = new Voice { source = this, clip = clip });
		}

		public void Stop() {
			voices.Remove(main);
			main = null;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1) {
			if (clip != null) voices.Add(new Voice { source = this, clip = clip, volume = volumeScale });
		}

		/// <summary>Plays from a new object that is destroyed when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) {
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.temporary = true;
			source.PlayOneShot(clip, volume);
		}

		/// <summary>One frame of stereo output at the output rate, the playing voices added up.</summary>
		internal static float[] Mix() {
			int frames = (int)Math.Round(AudioSettings.outputSampleRate * Engine.Step);
			var buffer = new float[frames * 2];
			foreach (Voice v in voices.ToList()) {
				AudioSource s = v.source;
				if (s == null || !s.gameObject.live) { voices.Remove(v); continue; }
				if (!s.enabled) continue;
				int n = Math.Min(frames, v.clip.samples - v.frame);
				for (int i = 0; i < n; i++)
					for (int ch = 0; ch < 2; ch++) buffer[i * 2 + ch] += v.clip.Sample(v.frame + i, ch) * s.volume * v.volume;
				v.frame += n;
				if (v.frame < v.clip.samples) continue;
				voices.Remove(v);
				if (s.temporary) Destroy(s.gameObject);
			}
			return buffer;
		}
	}
}
