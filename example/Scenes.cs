// The host's part: builds each scene in code from the game's components, as its scene file would.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each scene is a method that Engine.AddScene keeps under a name. The helpers below create objects
/// with their components, wire the fields and listeners a scene file would hold, and return the new
/// component so callers can store it straight into another component's field.
/// </summary>
public static class Scenes {
	public static void Register() {
		Engine.AddScene("Menu", Menu);
		// The three level names share the one Level builder, so those three scenes are built
		// alike.
		foreach (string level in new[] { "Level1", "Level2", "Level3" }) Engine.AddScene(level, Level);
		Engine.AddScene("Piano", Piano);
	}

	/// <summary>
	/// With worldPositionStays false, SetParent leaves the local position, rotation and scale as
	/// the constructor set them instead of recomputing them against the parent. With a null parent
	/// the object stays at the root.
	/// </summary>
	static GameObject Obj(string name, Transform parent, params Type[] components) {
		var g = new GameObject(name, components);
		g.transform.SetParent(parent, false);
		return g;
	}

	/// <summary>
	/// RectTransform goes first in the type list. The GameObject constructor sees it there and
	/// makes the object's transform a RectTransform rather than adding it as a second component.
	/// For example, UI("Label", p, typeof(Text)) passes [RectTransform, Text].
	/// </summary>
	static GameObject UI(string name, Transform parent, params Type[] components) {
		var types = new Type[components.Length + 1];
		types[0] = typeof(RectTransform);
		components.CopyTo(types, 1);
		return Obj(name, parent, types);
	}

	/// <summary>
	/// Panels are built active and then switched off unless active is true. In the menu only
	/// InitPanel starts on, and in the piano scene only Step1.
	/// </summary>
	static GameObject Panel(string name, Transform parent, bool active = false) {
		GameObject g = UI(name, parent);
		g.SetActive(active);
		return g;
	}

	static Text Label(string name, Transform parent, string text = "") {
		Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// The key is set after AddComponent has returned, so anything the LocaLabel does while it is
	/// being added still sees textKey at its default.
	/// </summary>
	static void Localized(Transform parent, string key) =>
		UI("Label", parent, typeof(LocaLabel)).GetComponent<LocaLabel>().textKey = key;

	/// <summary>
	/// A null onClick adds no listener, so the caller can wire the button afterwards. A null key
	/// adds no label child.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction onClick, string key = null) {
		Button b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		if (onClick != null) b.onClick.AddListener(onClick);
		if (key != null) Localized(b.transform, key);
		return b;
	}

	static Image Img(string name, Transform parent, Sprite sprite = null) {
		Image i = UI(name, parent, typeof(Image)).GetComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	/// <summary>A blank placeholder image.</summary>
	public static Sprite Blank(string name, int width = 100, int height = 100) =>
		Sprite.Create(new Texture2D(width, height) { name = name }, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));

	/// <summary>
	/// 4410 frames at 44100 Hz on one channel is a tenth of a second. The clip's data starts as a
	/// fresh zeroed array and is never filled, so the clip is silent.
	/// </summary>
	static AudioClip Silence() => AudioClip.Create("placeholder", 4410, 1, 44100, false);

	/// <summary>
	/// Both cameras sit 10 units back on z with an orthographicSize of 3.6, which is half the
	/// visible height, so the view is 7.2 world units tall. Only Main Camera gets the MainCamera
	/// tag, so a lookup by that tag finds just that camera.
	/// </summary>
	public static void Cameras() {
		foreach (string name in new[] { "Main Camera", "UICamera" }) {
			GameObject cam = Obj(name, null, typeof(Camera));
			cam.transform.position = new Vector3(0, 0, -10);
			cam.GetComponent<Camera>().orthographicSize = 3.6f;
			if (name == "Main Camera") cam.tag = "MainCamera";
		}
	}

	/// <summary>
	/// Builds the menu scene. Root services and the background come first. Then comes a canvas
	/// whose MainArea holds the MainMenu and every panel it is given. The orientation layouts and
	/// the achievements UI come last.
	/// </summary>
	static void Menu() {
		Cameras();
		Obj("Scene", null, typeof(MScene));
		Obj("Ads", null, typeof(AdsManager));
		Obj("Users", null, typeof(AppUsers));
		var notifications = Obj("Notifications", null, typeof(Notifications)).GetComponent<Notifications>();
		notifications.delay = 3600;
		notifications.title = "Come back";
		notifications.strings = new[] { "New levels wait for you", "Your friends are playing" };
		GameObject music = Obj("Music", null, typeof(AudioSource), typeof(MMusic));
		music.GetComponent<AudioSource>().clip = Silence();
		Obj("Sounds", null, typeof(SoundPlayer));
		GameObject background = Obj("Background", null, typeof(SpriteRenderer), typeof(MSprite));
		background.GetComponent<SpriteRenderer>().sprite = Blank("background", 1280, 720);
		// BackScript is added after the sprite is assigned, so the SpriteRenderer already has its
		// sprite by the time BackScript is attached.
		background.AddComponent<BackScript>();

		// The canvas is sized 1280 by 720, the same size as the background texture.
		Transform canvas = UI("Canvas", null, typeof(UIManager)).transform;
		((RectTransform)canvas).sizeDelta = new Vector2(1280, 720);
		var ui = canvas.GetComponent<UIManager>();
		// These casts hold because UI always gives the object a RectTransform as its transform.
		ui.bannerPanel = (RectTransform)UI("BannerPanel", canvas).transform;
		ui.mainPanel = (RectTransform)UI("MainArea", canvas, typeof(ResetPosition)).transform;
		ui.background = (RectTransform)UI("CanvasBackground", canvas).transform;
		Transform area = ui.mainPanel;

		var menu = UI("MainMenu", area, typeof(MainMenu)).GetComponent<MainMenu>();
		// The chained assignment sets all three flags to true.
		menu.tutorial = menu.login = menu.requireInternet = true;
		menu.initPanel = Panel("InitPanel", area, true);
		menu.notify = Label("Notify", menu.initPanel.transform);
		// The init panel's confirm button calls BackButton, the same handler that the other
		// panels' back and skip buttons use.
		menu.confirmButton = Btn("ConfirmButton", menu.initPanel.transform, menu.BackButton).gameObject;

		menu.mainPanel = Panel("MainPanel", area);
		Transform main = menu.mainPanel.transform;
		Btn("PlayButton", main, menu.PlayButton, "play");
		Btn("LevelsButton", main, menu.LevelsButton, "levels");
		Btn("SettingsButton", main, menu.SettingsButton, "settings");
		Btn("AchievementsButton", main, menu.AchievementsButton, "achievements");
		// Btn gets no listener here. The OpenURL component is added first so that its OnClick can
		// then be passed as the listener.
		Button website = Btn("WebsiteButton", main, null);
		website.onClick.AddListener(website.gameObject.AddComponent<OpenURL>().OnClick);
		Rate(main);

		menu.tutorialPanel = Panel("TutorialPanel", area);
		// The tutorial's next button calls PlayButton, the same handler as the main Play button.
		Btn("TutorialNext", menu.tutorialPanel.transform, menu.PlayButton);

		menu.socialPanel = Panel("SocialPanel", area);
		Btn("FacebookButton", menu.socialPanel.transform, menu.FBButton_OnClick);
		Btn("EmailButton", menu.socialPanel.transform, menu.EmailButton_OnClick);
		Btn("SkipButton", menu.socialPanel.transform, menu.BackButton);

		menu.emailPanel = Panel("EmailPanel", area);
		menu.emailInputField = UI("EmailField", menu.emailPanel.transform, typeof(InputField)).GetComponent<InputField>();
		Btn("ConfirmEmail", menu.emailPanel.transform, menu.ConfirmEmailButton_OnClick);
		Btn("EmailBack", menu.emailPanel.transform, menu.BackButton);

		menu.settingsPanel = Panel("SettingsPanel", area);
		Settings(menu.settingsPanel.transform);
		Btn("SettingsBack", menu.settingsPanel.transform, menu.BackButton);

		menu.levelsPanel = Panel("LevelsPanel", area);
		// The grid is created inside LevelsPanel before the LevelsInfo exists, and is then handed
		// to the LevelsInfo as its container.
		GameObject grid = UI("LevelsGrid", menu.levelsPanel.transform);
		Btn("LevelsBack", menu.levelsPanel.transform, menu.BackButton);
		// LevelsInfo sits directly under MainArea, outside LevelsPanel, so it stays active while
		// the levels panel is hidden. levelsCount 3 matches the three level scenes registered in
		// Register.
		var levels = UI("Levels", area, typeof(LevelsInfo)).GetComponent<LevelsInfo>();
		levels.hasLevels = levels.useStars = true;
		levels.levelsCount = 3;
		levels.container = grid;
		levels.buttonPrefab = LevelPrefab();

		menu.loadingPanel = Panel("LoadingPanel", area);

		menu.exitPanel = Panel("ExitPanel", area);
		ExitDialog(menu.exitPanel.transform);
		Btn("QuitButton", menu.exitPanel.transform, menu.ExitButton, "exit");

		// The orientation layouts hang off the canvas itself, not MainArea.
		var orientation = UI("Orientation", canvas, typeof(OrientationAlignment)).GetComponent<OrientationAlignment>();
		orientation.horizontalPanel = UI("HorizontalLayout", orientation.transform);
		orientation.verticalPanel = UI("VerticalLayout", orientation.transform);
		Achievements();
	}

	/// <summary>
	/// The five star buttons have no listener. Index i is named Star(i+1), so stars[0] is Star1.
	/// </summary>
	static void Rate(Transform parent) {
		var rate = UI("Rate", parent, typeof(RateButton)).GetComponent<RateButton>();
		rate.fill = Blank("star-full");
		rate.empty = Blank("star-empty");
		rate.stars = new GameObject[5];
		for (int i = 0; i < 5; i++) rate.stars[i] = Btn("Star" + (i + 1), rate.transform, null).gameObject;
		rate.rateLabel = Label("RateLabel", rate.transform, "Rate us:");
	}

	static void Settings(Transform panel) {
		var settings = UI("SoundSettings", panel, typeof(SoundSettings)).GetComponent<SoundSettings>();
		Transform t = settings.transform;
		settings.musicVolume = UI("MusicSlider", t, typeof(Slider)).GetComponent<Slider>();
		settings.soundVolume = UI("SoundSlider", t, typeof(Slider)).GetComponent<Slider>();
		// Each listener ignores the float it receives and calls the handler with no argument.
		settings.musicVolume.onValueChanged.AddListener(v => settings.MusicSlider_OnUpdate());
		settings.soundVolume.onValueChanged.AddListener(v => settings.SoundSlider_OnUpdate());
		settings.soundOn = Img("SoundOn", t).gameObject;
		settings.soundOff = Img("SoundOff", t).gameObject;
		settings.musicOn = Img("MusicOn", t).gameObject;
		settings.musicOff = Img("MusicOff", t).gameObject;
		Btn("SoundToggle", t, settings.Sound, "sound");
		Btn("MusicToggle", t, settings.Music, "music");
	}

	/// <summary>The world-space exit dialog of the UI kit: two collider buttons, a label and a backdrop.</summary>
	static void ExitDialog(Transform panel) {
		// The dialog is built with Obj, not UI, so its objects have plain Transforms. Their local
		// positions are in world units relative to the dialog.
		var exit = Obj("ExitDialog", panel, typeof(MExit)).GetComponent<MExit>();
		exit.back = Obj("ExitBack", exit.transform, typeof(SpriteRenderer), typeof(MSprite));
		exit.back.GetComponent<SpriteRenderer>().sprite = Blank("backdrop", 400, 240);
		exit.text = Obj("ExitText", exit.transform, typeof(TextMesh), typeof(MeshRenderer), typeof(MLabel)).GetComponent<MLabel>();
		// The backdrop stays at local z 0, while the text and buttons sit at z -1, one unit nearer
		// the camera, which is at z -10.
		exit.text.transform.localPosition = new Vector3(0, 0.6f, -1);
		// Yes sits one unit to the left and No one unit to the right, both at y -0.5, below the
		// text at y 0.6.
		exit.accessBtn = WorldButton("ExitYes", exit.transform, -1);
		exit.cancelBtn = WorldButton("ExitNo", exit.transform, 1);
	}

	/// <summary>
	/// The button's sprite is 150 by 60, and a 2D box collider sits on the same object.
	/// </summary>
	static MButton WorldButton(string name, Transform parent, float x) {
		GameObject g = Obj(name, parent, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MButton));
		g.GetComponent<SpriteRenderer>().sprite = Blank(name, 150, 60);
		g.transform.localPosition = new Vector3(x, -0.5f, -1);
		return g.GetComponent<MButton>();
	}

	/// <summary>
	/// The level button is built at the root, outside any canvas, and handed to Engine.Asset before
	/// LevelsInfo gets it as buttonPrefab. When Instantiate copies it, the copy's stars array
	/// points at the copy's own Star images, because references inside the copied tree are
	/// remapped.
	/// </summary>
	static Level LevelPrefab() {
		GameObject g = UI("Level", null, typeof(Image), typeof(Level));
		var level = g.GetComponent<Level>();
		level.unlockImage = Blank("unlocked");
		level.lockImage = Blank("locked");
		level.fill = Blank("star");
		level.empty = Blank("no-star");
		Label("Number", g.transform);
		level.stars = new[] { Img("Star1", g.transform), Img("Star2", g.transform), Img("Star3", g.transform) };
		Engine.Asset(g);
		return level;
	}

	/// <summary>Kept between scenes; a second copy destroys itself.</summary>
	static void Achievements() {
		// The achievements object is built at the root, with both profile windows and the
		// notification built under it.
		var ach = UI("Achievements", null, typeof(AchievementsUI)).GetComponent<AchievementsUI>();
		ach.debug = true;
		ach.profileWindowHorizontal = ProfileWindow("ProfileHorizontal", ach);
		ach.profileWindowVertical = ProfileWindow("ProfileVertical", ach);
		// AchievementPanel always builds at the root. The notification is therefore moved under
		// the achievements object afterwards, keeping its local values. It is built without a
		// reward button.
		ach.notification = AchievementPanel("Notification", false);
		ach.notification.transform.SetParent(ach.transform, false);
	}

	static ProfileWindow ProfileWindow(string name, AchievementsUI ach) {
		// Panel starts inactive, so each profile window is created hidden.
		var window = Panel(name, ach.transform).AddComponent<ProfileWindow>();
		window.playerLvlField = Label("PlayerLevel", window.transform);
		window.playerXPField = Label("PlayerXP", window.transform);
		window.playerGoldField = Label("PlayerGold", window.transform);
		window.achievementsContainer = UI("AchievementList", window.transform);
		// The list entries are built with a reward button. The template stays at the root and goes
		// to Engine.Asset rather than into the window.
		window.achievementPrefab = AchievementPanel("Achievement", true);
		Engine.Asset(window.achievementPrefab.gameObject);
		Btn("CloseProfile", window.transform, ach.CloseProfileWindow);
		return window;
	}

	static AchievementPanel AchievementPanel(string name, bool reward) {
		var panel = UI(name, null, typeof(Image), typeof(AchievementPanel)).GetComponent<AchievementPanel>();
		// A locked entry's colour is mid grey, (0.5, 0.5, 0.5).
		panel.lockedColor = new Color(0.5f, 0.5f, 0.5f);
		panel.unlockedColor = Color.white;
		panel.nameField = Label("Name", panel.transform);
		panel.descriptionField = Label("Description", panel.transform);
		// Only panels built with reward get a Reward button, and its RewardText label is that
		// button's child.
		if (reward) {
			panel.rewardButton = Btn("Reward", panel.transform, null);
			Label("RewardText", panel.rewardButton.transform);
		}
		panel.progressImage = Img("Progress", panel.transform);
		return panel;
	}

	/// <summary>
	/// A level scene uses a plain canvas with no UIManager, and every one of its panels starts
	/// inactive. It builds its own Ads and Users objects and achievements UI, just as the menu
	/// does.
	/// </summary>
	static void Level() {
		Cameras();
		Transform canvas = UI("Canvas", null).transform;
		var game = UI("GameMenu", canvas, typeof(GameMenu)).GetComponent<GameMenu>();
		game.debug = true;
		game.addReplaysAmount = 1;
		game.gamePanel = Panel("GamePanel", canvas);
		Btn("PauseButton", game.gamePanel.transform, game.OnPause);
		Btn("AchievementsButton", game.gamePanel.transform, game.AchievementsButton, "achievements");
		game.userPanel = Panel("UserPanel", canvas);

		game.pausePanel = Panel("PausePanel", canvas);
		Btn("ResumeButton", game.pausePanel.transform, game.OnBack);
		Btn("RestartButton", game.pausePanel.transform, game.OnRestart);
		Btn("MenuButton", game.pausePanel.transform, game.OnMenu);

		game.endPanel = Panel("EndPanel", canvas);
		Transform end = game.endPanel.transform;
		var info = end.gameObject.AddComponent<FinalInfo>();
		// The chained assignment gives FinalInfo and GameMenu the same Text.
		info.finalLabel = game.finalLabel = Label("FinalLabel", end);
		// The gold and XP values each sit in a child of their own holder object under EndPanel.
		info.goldLabel = Label("GoldValue", UI("Gold", end).transform);
		info.xpLabel = Label("XPValue", UI("XP", end).transform);
		info.nextLevelButton = Btn("NextLevelButton", end, game.OnNextLevel).gameObject;
		Btn("EndRestartButton", end, game.OnRestart);
		Btn("EndMenuButton", end, game.OnMenu);
		var stars = UI("Stars", end, typeof(Stars)).GetComponent<Stars>();
		stars.fill = Blank("star");
		stars.empty = Blank("no-star");
		stars.stars = new[] { Img("Star1", stars.transform), Img("Star2", stars.transform), Img("Star3", stars.transform) };

		game.loadingPanel = Panel("LoadingPanel", canvas);
		game.replayRequestPanel = Panel("ReplayRequestPanel", canvas);
		// These two buttons are stored as GameObjects rather than Buttons.
		game.FacebookLoginButton = Btn("FacebookLoginButton", game.replayRequestPanel.transform, game.FBButton_OnClick).gameObject;
		game.RewardedVideoButton = Btn("RewardedVideoButton", game.replayRequestPanel.transform, game.RVButton_OnClick).gameObject;
		Btn("ReplayMenuButton", game.replayRequestPanel.transform, game.OnMenu);
		game.replayDonePanel = Panel("ReplayDonePanel", canvas);
		Btn("ReplayButton", game.replayDonePanel.transform, game.OnRestart);
		Obj("Ads", null, typeof(AdsManager));
		Obj("Users", null, typeof(AppUsers));
		Achievements();
	}

	/// <summary>
	/// Builds the piano scene as four step panels, with only Step1 active at first. Each controller
	/// is given the panel it lives on and the next one: RecorderController gets Step1 and Step2,
	/// BackgroundSelector gets Step2 and Step3, and PhotoCamera gets Step3 and Step4.
	/// </summary>
	static void Piano() {
		Cameras();
		Transform canvas = UI("Canvas", null).transform;
		Image background = Img("Background", canvas);
		GameObject listener = Obj("Listener", null, typeof(AudioListenerRecorder));

		GameObject step1 = Panel("Step1", canvas, true), step2 = Panel("Step2", canvas), step3 = Panel("Step3", canvas), step4 = Panel("Step4", canvas);
		// Each note key is a button with no listener. Its own AudioSource and PianoKey components
		// are added to it afterwards.
		foreach (string note in new[] { "KeyC", "KeyD", "KeyE", "KeyF", "KeyG" }) {
			GameObject key = Btn(note, step1.transform, null).gameObject;
			// In the stub, AudioSource plays its clip on enable when playOnAwake is set. Turning
			// playOnAwake off keeps each key from sounding when it is built.
			key.AddComponent<AudioSource>().clip = Silence();
			key.GetComponent<AudioSource>().playOnAwake = false;
			key.AddComponent<PianoKey>();
		}
		// The recorder's own AudioSource also has playOnAwake turned off. Its recorder field
		// points at the AudioListenerRecorder on the root Listener object.
		var recorder = UI("Recorder", step1.transform, typeof(AudioSource), typeof(RecorderController)).GetComponent<RecorderController>();
		recorder.GetComponent<AudioSource>().playOnAwake = false;
		recorder.recorder = listener.GetComponent<AudioListenerRecorder>();
		recorder.Step1 = step1;
		recorder.Step2 = step2;
		recorder.ButtonRecord = Btn("RecordButton", step1.transform, null);
		recorder.ButtonPlay = Btn("PlayButton", step1.transform, null);
		recorder.ButtonStop = Btn("StopButton", step1.transform, null);
		recorder.ButtonNext = Btn("NextButton", step1.transform, null);
		// ImageRecord and ImagePlay are the Image components that Btn put on those buttons
		// themselves.
		recorder.ImageRecord = recorder.ButtonRecord.GetComponent<Image>();
		recorder.ImagePlay = recorder.ButtonPlay.GetComponent<Image>();

		var selector = UI("BackgroundSelector", step2.transform, typeof(BackgroundSelector)).GetComponent<BackgroundSelector>();
		selector.Sprites = new[] { Blank("Back1"), Blank("Back2"), Blank("Back3") };
		selector.Step2 = step2;
		selector.Step3 = step3;
		selector.Background = background;
		selector.ButtonNext = Btn("NextButton2", step2.transform, null);
		selector.BackOne = Btn("BackOne", step2.transform, null);
		selector.BackTwo = Btn("BackTwo", step2.transform, null);
		selector.BackThree = Btn("BackThree", step2.transform, null);
		// These are the Images on the three background buttons.
		selector.ImgO = selector.BackOne.GetComponent<Image>();
		selector.ImgT = selector.BackTwo.GetComponent<Image>();
		selector.ImgTh = selector.BackThree.GetComponent<Image>();

		var photo = UI("PhotoCamera", step3.transform, typeof(RawImage), typeof(PhotoCamera)).GetComponent<PhotoCamera>();
		// The banner hangs off the canvas rather than a step panel, so it stays visible whichever
		// step is active. It is 1280 wide, matching the canvas width used in the menu, and 100
		// tall.
		photo.Banner = Img("Banner", canvas);
		photo.Banner.rectTransform.sizeDelta = new Vector2(1280, 100);
		// Objs holds only the photo button, whose click calls TakePicture.
		photo.Objs = new[] { Btn("PhotoButton", step3.transform, photo.TakePicture).gameObject };
		photo.Step3 = step3;
		photo.Step4 = step4;
		// The taken photo is shown on a RawImage in Step4.
		photo.image = UI("Photo", step4.transform, typeof(RawImage)).GetComponent<RawImage>();
	}
}
