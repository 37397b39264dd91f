/*
 * Drives the piano scene and its helper components through the Game test harness, checking key
 * playback, recording and replay, WAV export, upload, background choice and the photo step. Record
 * is a shared setup that leaves a finished one-key recording, so the later flow tests can start
 * from step two onward. Static results such as RecorderController.RecordedClip and
 * PhotoCamera.screenshot carry data from one step to the next, and the tests read them directly.
 * Several tests write to the system temp folder and reuse fixed file names.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class PianoTests {
	/// <summary>The piano scene with a tone on the C key; records the key played once and stops.</summary>
	static void Record() {
		Start("Piano");
		Get<AudioSource>("KeyC").clip = Tone();
		Engine.Click("RecordButton");
		Engine.Click("KeyC");
		// The pause between the key press and Stop is what gives the recording its length; without
		// it the clip would hold little or none of the tone.
		Engine.Wait(0.2f);
		Engine.Click("StopButton");
	}

	[Fact]
	public void KeyPlaysItsSoundUntilTheClipEnds() {
		Start("Piano");
		Get<AudioSource>("KeyD").clip = Tone();
		Engine.Click("KeyD");
		Assert.True(Get<AudioSource>("KeyD").isPlaying);
		Assert.False(Get<AudioSource>("KeyC").isPlaying);
		Engine.Wait(0.1f);
		// After 0.1 seconds the key's source must have stopped by itself, so playback is bounded
		// by the clip rather than by a release event.
		Assert.False(Get<AudioSource>("KeyD").isPlaying);
	}

	[Fact]
	public void RecordingHoldsWhatWasPlayedAndPlaysItBack() {
		Record();
		Assert.Equal(Color.white, Get<Image>("RecordButton").color);
		Engine.Click("PlayButton");
		AudioSource source = Get<AudioSource>("Recorder");
		Assert.True(source.isPlaying);
		Assert.Equal(0.566f, Get<Image>("PlayButton").color.r);
		float[] samples = new float[source.clip.samples * source.clip.channels];
		source.clip.GetData(samples, 0);
		Assert.Equal(2, source.clip.channels);
		// The replayed clip is stereo, so each of the 4410 frames holding 0.5 counts twice, once
		// for each channel.
		Assert.Equal(4410 * 2, samples.Count(s => s == 0.5f));
		Engine.Click("NextButton");
		Assert.True(Active("Step2"));
		// The static RecordedClip must match the clip being played, which is how later steps reach
		// the recording.
		Assert.Equal(source.clip.samples, RecorderController.RecordedClip.samples);
	}

	[Fact]
	public void SavedWavHoldsTheHeaderAndSamples() {
		AudioClip clip = AudioClip.Create("rec", 1000, 2, 44100, false);
		clip.SetData(Enumerable.Repeat(0.5f, 2000).ToArray(), 0);
		string path = Path.Combine(Path.GetTempPath(), "saved.wav");
		Fresh();
		new GameObject("Saver").AddComponent<SaveWav>().Save(clip, path);
		byte[] wav = File.ReadAllBytes(path);
		// The 44-byte header comes before 1000 frames × 2 channels × 2 bytes, which is 4000 data
		// bytes.
		Assert.Equal(44 + 4000, wav.Length);
		Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(wav, 0, 4));
		Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
		Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
		// Byte rate is 44100 × 2 channels × 2 bytes = 176400, and offset 44 is the first 16-bit
		// sample: 0.5 × 32767 truncates to 16383.
		Assert.Equal(176400, BitConverter.ToInt32(wav, 28));
		Assert.Equal(4000, BitConverter.ToInt32(wav, 40));
		Assert.Equal(16383, BitConverter.ToInt16(wav, 44));
		var saver = new GameObject("MonoSaver").AddComponent<SaveWav>();
		saver.Save(Tone(), path);
		wav = File.ReadAllBytes(path);
		// For the mono tone, offset 22 holds one channel and offset 32 a block of 2 bytes, so a
		// byte rate of 88200 means 44100 Hz.
		Assert.Equal((1, 88200, 2), (BitConverter.ToInt16(wav, 22), BitConverter.ToInt32(wav, 28), BitConverter.ToInt16(wav, 32)));
		// The estimate counts only the 4000 data bytes, without the header.
		Assert.Equal(4000 / 1024f / 1024f, saver.GetEstimatedWavSizeMB(clip));
	}

	[Fact]
	public void UploadGivesTheAddressOfTheStoredFile() {
		// Port 0 lets the system pick a free port, and the proxy sends the converter's requests to
		// this local server instead of the public host.
		var server = UploadServer.Start("http://127.0.0.1:0");
		var proxy = new WebProxy(server.Urls.First());
		HttpClient.DefaultProxy = proxy;
		string file = Path.Combine(Path.GetTempPath(), "upload.wav");
		File.WriteAllBytes(file, new byte[] { 82, 73, 70, 70, 1, 2, 3 });
		Fresh();
		var converter = new GameObject("Converter").AddComponent<Converter>();
		string url = null;
		converter.OnUploaded += u => url = u;
		Engine.Frame();
		converter.GetFile(file);
		// Each iteration sleeps 5 ms and advances a frame, so the wait ends after about five
		// seconds even if no address arrives.
		for (int i = 0; i < 1000 && url == null; i++) { Thread.Sleep(5); Engine.Frame(); }
		Assert.StartsWith("http://upload.clyp.it/files/", url);
		byte[] stored = new HttpClient(new HttpClientHandler { Proxy = proxy }).GetByteArrayAsync(url).Result;
		Assert.Equal(File.ReadAllBytes(file), stored);
		// With the server stopped, the second upload runs under the same wait limit, and Url must
		// be null afterwards.
		server.StopAsync().Wait();
		bool delivered = false;
		converter.OnUploaded += u => delivered = true;
		converter.GetFile(file);
		for (int i = 0; i < 1000 && !delivered; i++) { Thread.Sleep(5); Engine.Frame(); }
		Assert.Null(converter.Url);
	}

	[Fact]
	public void ChosenBackgroundStandsOutAndNextGoesToThePhoto() {
		Record();
		Engine.Click("NextButton");
		Engine.Click("BackTwo");
		Assert.Equal("Back2", Get<Image>("Background").sprite.name);
		Assert.Equal(1.2f, GameObject.Find("BackTwo").transform.localScale.x);
		Engine.Click("BackThree");
		// Choosing another background returns the earlier choice to normal scale, so only one
		// button stands out at a time.
		Assert.Equal(1f, GameObject.Find("BackTwo").transform.localScale.x);
		Engine.Click("NextButton2");
		Assert.True(Active("Step3"));
	}

	[Fact]
	public void PhotoIsAPngOfTheScreenAboveTheBanner() {
		Record();
		Engine.Click("NextButton");
		Engine.Click("NextButton2");
		var photo = Get<PhotoCamera>("PhotoCamera");
		var camera = (WebCamTexture)Get<RawImage>("PhotoCamera").texture;
		Assert.True(camera.isPlaying);
		// Output captures the log of the click, and no "out of bounds" message may appear while
		// the photo is taken.
		Assert.DoesNotContain("out of bounds", Output(() => Engine.Click("PhotoButton")));
		Assert.True(Active("Step4"));
		byte[] png = PhotoCamera.screenshot;
		// The bytes start with the PNG signature, and under the PNG standard bytes 22 and 23 are
		// the low half of the big-endian image height.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		Assert.Equal(620, png[22] << 8 | png[23]);
		Assert.False(camera.isPlaying);
		Assert.Same(photo.screenshotTexture, Get<RawImage>("Photo").texture);
	}
}
