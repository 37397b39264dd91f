using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests {
	/// <summary>
	/// Escape backs out one step: from Levels and from Settings to the menu, and from the menu into
	/// the Exit state, where Quit requests the end.
	/// </summary>
	[Fact]
	public void MainMenuPlaysThroughTutorialToLevelsAndBackToExit() {
		Start("Menu");
		Assert.Equal(MainMenu.State.Menu, MainMenu.Instance.state);
		Assert.True(Active("MainPanel"));
		Engine.Click("PlayButton");
		Assert.True(Active("TutorialPanel"));
		Engine.Click("TutorialNext");
		Assert.True(Active("LevelsPanel"));
		Engine.Key(KeyCode.Escape);
		Engine.Click("SettingsButton");
		Assert.True(Active("SettingsPanel"));
		Engine.Key(KeyCode.Escape);
		Engine.Key(KeyCode.Escape);
		Assert.Equal(MainMenu.State.Exit, MainMenu.Instance.state);
		Engine.Click("QuitButton");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void SignUpChecksTheEmailThenRegisters() {
		Start("Menu", registered: false);
		Assert.True(Active("SocialPanel"));
		Engine.Click("EmailButton");
		// An invalid address is replaced in the field by the error text; a valid one registers the
		// player and returns to MainPanel.
		Engine.Type("EmailField", "player@bad_domain");
		Engine.Click("ConfirmEmail");
		Assert.Equal("Invalid e-mail...", Get<InputField>("EmailField").text);
		Engine.Type("EmailField", "player@example.com");
		Engine.Click("ConfirmEmail");
		Assert.True(Active("MainPanel"));
		Assert.True(AppUsers.IsRegistered);
	}

	[Fact]
	public void LevelGridShowsLocksAndStarsAndLoadsTheClickedLevel() {
		Fresh();
		// Level 2 unlocked and level 1 at 2 of 3 stars are saved before the scene loads, so the
		// grid must read them when it starts.
		LevelsInfo.SetStatus(2, true);
		LevelsInfo.SetProgress(1, 2);
		PlayerPrefs.SetString("registeredUser", "player");
		Engine.Load("Menu");
		Engine.Frame();
		Engine.Click("LevelsButton");
		var stars = Get<Level>("level1").stars.Select(s => s.sprite.name);
		Assert.Equal(new[] { "star", "star", "no-star" }, stars);
		Assert.Equal("unlocked", Get<Image>("level2").sprite.name);
		Assert.Equal("locked", Get<Image>("level3").sprite.name);
		// A locked level hides its label, and clicking it leaves the scene unchanged.
		Assert.False(Get<Level>("level3").GetComponentInChildren<Text>().enabled);
		Engine.Click("level3");
		Assert.Equal("Menu", Scene);
		Engine.Click("level2");
		Assert.Equal("Level2", Scene);
	}

	/// <summary>
	/// Achievements keep the order they are loaded in. Clicking listener unlocks it: the
	/// notification names it, 20 XP is paid at once, and after 3.1 s the notification is gone.
	/// </summary>
	[Fact]
	public void AchievementsLoadUnlockShowAndPayTheirReward() {
		Start("Menu");
		Assert.Equal(new[] { "winner", "player", "listener" }, AchievementsManager.achs.Select(a => a.id));
		Engine.Click("listener");
		Assert.Equal("Listener", Get<AchievementPanel>("Notification").nameField.text);
		Assert.Equal(20, AchievementsManager.CurrentXP);
		Engine.Wait(3.1f);
		Assert.False(Active("Notification"));
		Engine.Click("AchievementsButton");
		Assert.Equal(3, GameObject.Find("AchievementList").transform.childCount);
		Assert.Equal("+5", GameObject.Find("Reward").GetComponentInChildren<Text>().text);
		// The +5 reward is paid on its click and reaches both the gold total and the profile's
		// gold label.
		Engine.Click("Reward");
		Assert.Equal(5, AchievementsManager.CurrentGold);
		Assert.Equal("5", Get<Text>("PlayerGold").text);
		Engine.Click("CloseProfile");
		Assert.False(Active("ProfileHorizontal"));
	}

	[Fact]
	public void SoundSettingsSetTheVolumesAndKeepThem() {
		Start("Menu");
		Engine.Click("SettingsButton");
		Engine.Slide("SoundSlider", 0.25f);
		Assert.Equal(0.25f, MSound.volume);
		Engine.Click("MusicToggle");
		Assert.Equal(0, Get<AudioSource>("Music").volume);
		Assert.True(Active("MusicOff"));
		Assert.False(Active("MusicOn"));
		// New BaseProfile objects read the volumes back, so the settings are stored and not held
		// only by live objects.
		Assert.Equal(0.25f, new BaseProfile().soundVolume);
		Assert.Equal(0, new BaseProfile().musicVolume);
	}

	[Fact]
	public void LabelsShowTheTextOfTheLanguage() {
		Start("Menu");
		Assert.Equal("Play", GameObject.Find("PlayButton").GetComponentInChildren<Text>().text);
		Assert.Equal("Levels", GameObject.Find("LevelsButton").GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void FiveStarsOpenTheStorePage() {
		Start("Menu");
		Engine.Click("Star2");
		Assert.Equal("Rate us:", Get<Text>("RateLabel").text);
		string output = Output(() => Engine.Click("Star5"));
		Assert.Contains("OpenURL: https://store.example/app", output);
		Assert.Equal(5, new BaseProfile().rating);
		Assert.Equal("Your Rating:", Get<Text>("RateLabel").text);
		Assert.Equal("star-full", Get<Image>("Star5").sprite.name);
		Assert.Contains("OpenURL: https://studio.example/", Output(() => Engine.Click("WebsiteButton")));
	}

	[Fact]
	public void ExitDialogCancelsOrQuitsThroughTheAd() {
		Start("Menu");
		// Escape from the menu opens the dialog over a half-transparent back. No closes it without
		// quitting, and the second Start gives a fresh menu for the Yes path.
		Engine.Key(KeyCode.Escape);
		Assert.Equal("Are you sure?", Get<MLabel>("ExitText").text);
		Assert.Equal(0.5f, Get<MSprite>("ExitBack").alpha);
		Engine.Click("ExitNo");
		Assert.False(Active("ExitDialog"));
		Assert.False(Application.quitRequested);
		Start("Menu");
		Engine.Key(KeyCode.Escape);
		Engine.Click("ExitYes");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void LayoutLeavesRoomForTheBannerAndFollowsTheOrientation() {
		Fresh();
		Engine.Load("Menu");
		// The position is set before the first frame and expected back at x 0, so the layout
		// places MainArea itself.
		Get<RectTransform>("MainArea").anchoredPosition = new Vector2(5, 5);
		Engine.Frame();
		Assert.Equal(0, Get<RectTransform>("MainArea").anchoredPosition.x);
		MApplication app = MApplication.instance;
		// 112.5 of the 720 pixels of height are left out of the view, leaving 607.5, which is
		// 6.075 world units at 100 pixels a unit.
		Assert.Equal(new Rect(0, 112.5f, 1280, 607.5f), app.viewArea);
		Assert.Equal(6.075f, app.worldViewArea.height, 3);
		Assert.Equal(-100, Get<RectTransform>("MainArea").sizeDelta.y, 3);
		Assert.Equal(100, Get<RectTransform>("BannerPanel").sizeDelta.y, 3);
		Assert.True(Active("HorizontalLayout"));
		// Turned to portrait, the vertical layout replaces the horizontal one, and the same
		// 112.5-pixel strip is taken from the new height of 1280.
		Engine.SetScreen(720, 1280);
		Engine.Frame();
		Assert.True(Active("VerticalLayout"));
		Assert.False(Active("HorizontalLayout"));
		Assert.Equal(720f, app.appWidth);
		Assert.Equal(1280 - 112.5f, app.viewArea.height);
	}

	[Fact]
	public void AndroidSchedulesThreeReminders() {
		Fresh();
		Application.platform = RuntimePlatform.Android;
		string output = Output(() => { Engine.Load("Menu"); Engine.Frame(); });
		// Reminders 1 and 3 are checked, at 3600 and 10800 s.
		Assert.Contains("Notification 1 in 3600 s: Come back", output);
		Assert.Contains("Notification 3 in 10800 s: Come back", output);
	}
}
