/*
 * Records the audio passing through this GameObject's filter chain while recording is on, and
 * turns it into an AudioClip on request. The list is locked on every access because
 * OnAudioFilterRead runs on the audio thread. Start creates the list, so it must run before the
 * other methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioListenerRecorder : MonoBehaviour {
	public bool isRecording = false;
	private List<float> samples;
	
    private int channels;


	void Start(){
		samples = new List<float>();
	}

	public void StartRecording() {
		lock (samples) samples.Clear();
		isRecording = true;
	}

	public void StopRecording() {
		isRecording = false;
	}

	public AudioClip GetClip() {
		lock (samples) {
			if(samples.Count == 0)
				return null;

			// fixed this for correct playback:
			//http://forum.unity3d.com/threads/accessing-multi-channel-audio-data-using-onaudiofilterread.85076/#post-1702631
			AudioClip clip = AudioClip.Create("Recorded", samples.Count / this.channels, this.channels, AudioSettings.outputSampleRate,false);
			clip.SetData(samples.ToArray(), 0);

			return clip;
		}
	}

	void OnAudioFilterRead(float[] buffer, int channels) {
		if(isRecording)
		{
			lock (samples) {
				samples.AddRange(buffer);
				// Each buffer is interleaved, so GetClip's length in frames is Count / channels:
				// 88200 stereo floats give 44100 frames.
				this.channels = channels;
			}
		}
	}

}
