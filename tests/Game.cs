// Shared by the tests: a fresh engine with the example's scenes, and what an action prints.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
	/// <summary>No objects, no saved data, screen and platform as at install, the scripts' statics cleared.</summary>
	public static void Fresh() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Screen.width = 1280;
		Screen.height = 720;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		UserProfile.RewardedVideoShowed = false;
		foreach (string e in new[] { "OnUnlock", "OnLevelUp" })
			typeof(AchievementsManager).GetField(e, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Scenes.Register();
	}

	/// <summary>Starts the example's scene, as a registered player when asked, and runs its first frame.</summary>
	public static void Start(string scene, bool registered = true) {
		Fresh();
		if (registered) PlayerPrefs.SetString("registeredUser", "player@example.com");
		Engine.Load(scene);
		Engine.Frame();
	}

	public static string Output(Action action) {
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	public static bool Active(string name) => GameObject.Find(name) != null;
	public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

	/// <summary>A mono clip of a steady tone, a tenth of a second long.</summary>
	public static AudioClip Tone(float level = 0.5f) {
		AudioClip clip = AudioClip.Create("tone", 4410, 1, 44100, false);
		float[] data = new float[4410];
		Array.Fill(data, level);
		clip.SetData(data, 0);
		return clip;
	}
}
