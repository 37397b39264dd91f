/*
 * Plays Level1 of the example through menu clicks and keys, checking the pause menu, the end panel
 * after a win or a loss, and the replay offer a loss brings first. In these tests F4 ends a level
 * won and F5 ends it lost, and the end panel is checked after a 3.1 s wait. PlayLevel1 enters the
 * level through the menu as a registered player. The replay test instead loads the scene directly
 * with nobody registered.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LevelTests {
	/// <summary>Level 1 reached from the menu, as a player does, so the level list and achievements are set up.</summary>
	static void PlayLevel1() {
		Start("Menu");
		Engine.Click("LevelsButton");
		Engine.Click("level1");
		Engine.Frame();
	}

	[Fact]
	public void LevelMenuPausesResumesRestartsAndLeaves() {
		PlayLevel1();
		Assert.Equal("Level1", Scene);
		Engine.Click("PauseButton");
		Assert.True(Active("PausePanel"));
		Assert.Equal(0, Time.timeScale);
		Engine.Click("ResumeButton");
		Assert.True(Active("GamePanel"));
		Assert.Equal(1, Time.timeScale);
		// Escape toggles between Pause and Normal.
		Engine.Key(KeyCode.Escape);
		Assert.Equal(GameMenu.State.Pause, GameMenu.Instance.state);
		Engine.Key(KeyCode.Escape);
		Assert.Equal(GameMenu.State.Normal, GameMenu.Instance.state);
		GameMenu before = GameMenu.Instance;
		Engine.Click("PauseButton");
		Engine.Click("RestartButton");
		Assert.Equal("Level1", Scene);
		// Restart reloads the scene, so GameMenu.Instance must be a new object.
		Assert.NotSame(before, GameMenu.Instance);
		Engine.Click("PauseButton");
		Engine.Click("MenuButton");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void WonLevelShowsItsAwardsSavesStarsAndUnlocksTheNext() {
		PlayLevel1();
		Engine.Key(KeyCode.F4);
		Engine.Wait(3.1f);
		Assert.True(Active("EndPanel"));
		Assert.Equal("You won!", Get<Text>("FinalLabel").text);
		Assert.Equal("1000", Get<Text>("GoldValue").text);
		Assert.Equal("1000", Get<Text>("XPValue").text);
		Assert.Equal(1000, AchievementsManager.CurrentGold);
		Assert.Equal(3, LevelsInfo.GetProgress(1));
		Assert.True(LevelsInfo.GetStatus(2));
		Engine.Click("NextLevelButton");
		Assert.Equal("Level2", Scene);
	}

	[Fact]
	public void LostLevelWithoutAwardsHidesThemAndOffersNoNextLevel() {
		PlayLevel1();
		// The player is registered and the rewarded video counts as used, so no replay is left to
		// offer and this loss goes straight to the end panel.
		UserProfile.RewardedVideoShowed = true;
		Engine.Key(KeyCode.F5);
		Engine.Wait(3.1f);
		Assert.Equal("You lose!", Get<Text>("FinalLabel").text);
		Assert.False(Active("Gold"));
		Assert.False(Active("NextLevelButton"));
		Engine.Key(KeyCode.Escape);
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void LossAsksForAReplayUntilOneIsUsed() {
		Fresh();
		Engine.Load("Level1");
		Engine.Frame();
		Engine.Key(KeyCode.F5);
		Assert.True(Active("ReplayRequestPanel"));
		Assert.True(Active("FacebookLoginButton"));
		Assert.Equal(0, Time.timeScale);
		Engine.Key(KeyCode.Escape);
		// Escape doesn't resume: time stays stopped while the offer is open.
		Assert.Equal(0, Time.timeScale);
		Engine.Click("RewardedVideoButton");
		Assert.True(Active("ReplayDonePanel"));
		Assert.True(UserProfile.RewardedVideoShowed);
		Engine.Click("ReplayButton");
		Engine.Key(KeyCode.F5);
		Assert.True(Active("ReplayRequestPanel"));
		// The video can be used only once, so the second loss offers only the Facebook login.
		Assert.False(Active("RewardedVideoButton"));
		Engine.Click("FacebookLoginButton");
		Assert.True(AppUsers.IsRegistered);
		Assert.True(Active("ReplayDonePanel"));
		Engine.Click("ReplayButton");
		// With both replays used, the third loss ends the level.
		Engine.Key(KeyCode.F5);
		Engine.Wait(3.1f);
		Assert.True(Active("EndPanel"));
	}
}
