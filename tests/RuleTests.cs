/*
 * Checks the game's rules through static managers and scene objects: XP and level growth,
 * achievement level tables, claiming rewards, menu back navigation, the offline notice, saved
 * level progress, parsing of the upload reply and shared audio volumes. Most tests call Fresh or
 * Start first, so each starts from cleared stored state. AchievementsManager keeps its data in
 * static members backed by PlayerPrefs, so LoadAchievements must run before it is queried. The
 * offline test also resets a private static flag by reflection, because that flag lasts for the
 * whole process and would otherwise hide the notice.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class RuleTests {
	[Fact]
	public void XpRaisesSeveralLevelsAtOnceAndStopsAtTheLast() {
		Fresh();
		AchievementsManager.LoadAchievements();
		var levels = new List<int>();
		AchievementsManager.OnLevelUp += levels.Add;
		AchievementsManager.AddXP(1500);
		// One large XP gain fires OnLevelUp once for each level crossed, in order.
		Assert.Equal(new[] { 1, 2 }, levels);
		Assert.Equal(2400, AchievementsManager.XPToNextLevel);
		// The level is written straight to PlayerPrefs, so AddXP reads it from there.
		PlayerPrefs.SetInt("PlayerLevel", 98);
		AchievementsManager.AddXP(10000000);
		Assert.Equal(98, AchievementsManager.CurrentLvl);
		// At level 98 extra XP no longer raises the level, and CurrentXP is held at
		// PlayerLevels[98].
		Assert.Equal(AchievementsManager.PlayerLevels[98], AchievementsManager.CurrentXP);
	}

	[Fact]
	public void AchievementLevelsComeFromTheListOrTheFunction() {
		Fresh();
		AchievementsManager.LoadAchievements();
		Achievement manual = AchievementsManager.GetAchievementByID("winner"), function = AchievementsManager.GetAchievementByID("player");
		// "winner" takes its values from a listed table and "player" from a formula, yet both have
		// to give the expected first-level values.
		Assert.Equal((1, 10, 50), (manual.MaxProgress, manual.RewardedGold, manual.RewardedXP));
		Assert.Equal((1, 15, 100), (function.MaxProgress, function.RewardedGold, function.RewardedXP));
		Assert.Equal("Win 1 levels", manual.Description);
		manual.NextLevel();
		function.NextLevel();
		Assert.Equal((3, 30, 150), (manual.MaxProgress, manual.RewardedGold, manual.RewardedXP));
		Assert.Equal((4, 30, 400), (function.MaxProgress, function.RewardedGold, function.RewardedXP));
		manual.NextLevel();
		// Past the manual table's last entry, all the next-level values read as zero.
		Assert.Equal((0, 0, 0), (manual.nextProgress, manual.nextGold, manual.nextXP));
	}

	[Fact]
	public void ClaimedRewardOfARepeatedAchievementMovesToItsNextLevel() {
		Start("Menu");
		AchievementsManager.AddProgress("winner", 1);
		AchievementsManager.AddProgress("nobody", 1);
		Engine.Click("AchievementsButton");
		// The first panel is set up on "winner", so the Reward click below claims that
		// achievement.
		GameObject.Find("AchievementList").transform.GetChild(0).GetComponent<AchievementPanel>().Setup(AchievementsManager.GetAchievementByID("winner"));
		Engine.Click("Reward");
		Achievement winner = AchievementsManager.GetAchievementByID("winner");
		Assert.Equal(10, AchievementsManager.CurrentGold);
		Assert.Equal(1, winner.currentLevel);
		Assert.False(winner.Unlocked);
		Assert.False(winner.rewardReceived);
		Assert.False(Active("Reward"));
		// After the claim, progress 1 against the new maximum of 3 fills a third of the bar,
		// checked to three decimal places.
		Assert.Equal(1f / 3, GameObject.Find("AchievementList").transform.GetChild(0).GetComponent<AchievementPanel>().progressImage.fillAmount, 3);
		AchievementsManager.Save();
		AchievementsManager.LoadAchievements();
		// Saving and then reloading must give back exactly three achievements.
		Assert.Equal(3, AchievementsManager.achs.Count);
	}

	[Fact]
	public void BackButtonStepsBackFromEachMenuState() {
		Start("Menu", registered: false);
		// Skipping registration logs an interstitial ad and lands in the Menu state.
		string output = Output(() => Engine.Click("SkipButton"));
		Assert.Contains("Ads: interstitial", output);
		Assert.Equal(MainMenu.State.Menu, MainMenu.Instance.state);
		Engine.Click("PlayButton");
		// Escape on the play screen steps back to Tutorial, not to Menu.
		Engine.Key(KeyCode.Escape);
		Assert.Equal(MainMenu.State.Tutorial, MainMenu.Instance.state);
		Start("Menu", registered: false);
		Engine.Click("EmailButton");
		Engine.Click("EmailBack");
		Assert.True(Active("SocialPanel"));
		Assert.Contains("FB event: TryToRegisterFacebook", Output(() => Engine.Click("FacebookButton")));
		Assert.True(Active("MainPanel"));
	}

	[Fact]
	public void NoInternetNoticeWaitsForConfirmOncePerSession() {
		// The private static flag lasts for the whole process, so it is reset here in case another
		// test already showed the notice.
		typeof(MainMenu).GetField("noInternetWindowShowed", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Fresh();
		Application.internetReachability = NetworkReachability.NotReachable;
		Engine.Load("Menu");
		Engine.Frame();
		Assert.Equal("For full functionality need internet connection.", Get<Text>("Notify").text);
		Assert.Equal(new Vector2(100, 100), Get<RectTransform>("MainArea").sizeDelta);
		Engine.Click("ConfirmButton");
		Assert.True(Active("SocialPanel"));
		Engine.Load("Menu");
		Engine.Frame();
		// The second load skips the init panel, because the notice appears only once for each flag
		// reset.
		Assert.False(Active("InitPanel"));
	}

	[Fact]
	public void LevelProgressIsKeptByLevelAndTheSceneNamesTheLevel() {
		Fresh();
		LevelsInfo.SetStatus(2, true);
		LevelsInfo.SetProgress(2, 3);
		// Status is stored as the string "true" under a key that ends with the level number, and
		// progress as an int.
		Assert.Equal("true", PlayerPrefs.GetString("levelStatus2"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelProgress2"));
		Assert.False(LevelsInfo.GetStatus(3));
		Engine.Load("Level3");
		// The current level comes from the number in the loaded scene's name.
		Assert.Equal(3, LevelsInfo.GetCurrentLevel());
	}

	[Fact]
	public void UploadReplyIsCutBetweenMarkers() {
		var converter = new GameObject("Converter").AddComponent<Converter>();
		// Text is taken from between each start marker and the next end marker; "[2" has no
		// closing marker and is dropped.
		Assert.Equal(new[] { "1" }, converter.Substrings("a[1]b[2", "[", "]", 0));
		// The start marker "Url" matches both "URL" and "url", so marker matching ignores case.
		Assert.Equal(new[] { "x", "y" }, converter.Substrings("{\"URL\":\"x\",\"url\":\"y\"}", "\"Url\":\"", "\"", 0));
	}

	[Fact]
	public void MusicAndSoundEffectsFollowTheirSharedVolumes() {
		Fresh();
		AudioSource[] music = new[] { "Theme", "Menu" }.Select(n => new GameObject(n, typeof(AudioSource), typeof(MMusic)).GetComponent<AudioSource>()).ToArray();
		foreach (AudioSource source in music) { source.clip = Tone(); source.Play(); }
		MMusic.volume = 0.3f;
		// Setting the static volume changes every MMusic source at once.
		Assert.Equal(0.3f, music[1].volume);
		MMusic.Stop("Theme");
		// Stop by name stops only the source on the object with that name.
		Assert.False(music[0].isPlaying);
		Assert.True(music[1].isPlaying);
		MMusic.StopAll();
		Assert.False(music[1].isPlaying);

		var recorder = new GameObject("Listener").AddComponent<AudioListenerRecorder>();
		var player = new GameObject("Sounds").AddComponent<SoundPlayer>();
		Engine.Frame();
		MSound.volume = 0.4f;
		recorder.StartRecording();
		player.Play(Tone(), 0.5f);
		Engine.Frame();
		recorder.StopRecording();
		float[] samples = new float[1470];
		recorder.GetClip().GetData(samples, 0);
		// The loudest recorded sample must be 0.1 to four decimals, so both the shared 0.4 and the
		// 0.5 passed to Play scale the tone.
		Assert.Equal(0.1f, samples.Max(), 4);
	}
}
