/*
 * Scene-level controller for one play session, in which a single State decides through ChangeState
 * which panel is visible, and Escape moves between play, pause and the finished screen. A level
 * ends through OnEnd, which records the result and pays gold and XP into AchievementsManager. It
 * then either stops on a replay offer, or after endDelay seconds shows the finished panel and, on
 * a win, unlocks the next level. A replay offer is met by Facebook registration or a rewarded
 * video; either success moves to ReplayDone, uses one replay and raises OnReplaySuccess.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameMenu : MonoBehaviour
{
	public static GameMenu Instance;
	public enum State {
		Normal, Pause, Complete, Loading, ReplayRequest, ReplayDone
	}
	public GameObject gamePanel;
	public GameObject pausePanel;
	public GameObject endPanel;
	public GameObject userPanel;
	public GameObject loadingPanel;
	public GameObject replayRequestPanel;
	public GameObject replayDonePanel;
	public GameObject FacebookLoginButton;
	public GameObject RewardedVideoButton;
	public Text finalLabel;
	private int gold;
	private int xp;
	private int progress;
	private bool won = false;
	public bool Won {
		get { return won; }
		private set { won = value; }
	}
	public int addReplaysAmount;
	/// <summary>
	/// Replays left this session, copied from addReplaysAmount in Start and lowered by each
	/// successful replay.
	/// </summary>
	private int replaysAmount;

	public bool debug;
	public State state;
	public float endDelay = 3f;
	public int Gold {
		get {
			return gold;
		}
	}
	public int XP {
		get {
			return xp;
		}
	}
	public int Progress {
		get {
			return progress;
		}
	}
	
	public delegate void ReplaySuccessDelegate();
	public event ReplaySuccessDelegate OnReplaySuccess;

	void Awake() {
		Instance = this;
	}
	
	void Start() {
		// Reset because the previous scene may have left the time scale at 0 from a pause or the
		// end screen.
		Time.timeScale = 1;
	    ChangeState(State.Normal);
	    replaysAmount = addReplaysAmount;
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			switch (state) {
				case State.Pause:
					OnBack();
					break;
				case State.Normal:
					OnPause();
					break;
				case State.Complete:
					OnMenu();
					break;
			}
		}

		if (debug) {
			if (Input.GetKeyDown(KeyCode.F1)) {
				OnEnd(true);
			}
			if (Input.GetKeyDown(KeyCode.F2)) {
				OnEnd(true, 1000);
			}
			if (Input.GetKeyDown(KeyCode.F3)) {
				OnEnd(true, 1000, 1000);
			}
			if (Input.GetKeyDown(KeyCode.F4)) {
				OnEnd(true, 1000, 1000, 3);
			}
			if (Input.GetKeyDown(KeyCode.F5)) {
				OnEnd(false);
			}
		}
	}

	#region Public Methods API
	public bool IsLastLevel {
		get {
			// GetCurrentLevel is 1-based for play scenes, so the level numbered LevelsCount is the
			// last.
			return LevelsInfo.GetCurrentLevel() == LevelsInfo.LevelsCount;
		}
	}

	public void OnPause() {
		// The scale in effect before the pause is kept so OnBack can restore it.
		tScale = Time.timeScale;
		Time.timeScale = 0;
		ChangeState(State.Pause);
		MApplication.instance.pause = true;
		if (AdsManager.Instance != null) {
			AdsManager.Instance.ShowInterstitial();
		}
	}

	public void OnBack() {
		Time.timeScale = tScale;
		ChangeState(State.Normal);
		MApplication.instance.pause = false;
	}

	public void OnRestart() {
		LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel());
		if (state == State.ReplayRequest && AdsManager.Instance != null) {
			AdsManager.Instance.ShowInterstitial();
		}
	}

	public void OnNextLevel() {
		if (!IsLastLevel) {
			LevelsInfo.LoadLevel(LevelsInfo.GetCurrentLevel() + 1);
		}
	}

	public void OnMenu() {
		// The state is read before ChangeState overwrites it, so the interstitial check still sees
		// the replay request.
		bool wasReplayRequest = state == State.ReplayRequest;
		LevelsInfo.LoadLevel(0);
		ChangeState(State.Loading);
		if (wasReplayRequest && AdsManager.Instance != null) {
			AdsManager.Instance.ShowInterstitial();
		}
	}

	public void OnEnd(bool _won, int goldAward = 0, int xpAward = 0, int progress = -1) {
		// Once the finished panel is shown, further calls are ignored.
		if (state == State.Complete) return;
		gold = goldAward;
		xp = xpAward;
		won = _won;
		this.progress = progress;
		AchievementsManager.AddGold(goldAward);
		AchievementsManager.AddXP(xpAward);
		// A loss with replays left offers a replay only if the video has not been watched or the
		// user is not registered, so at least one of the two buttons set in ChangeState is
		// visible; otherwise the level ends normally.
		if (replaysAmount > 0 && !_won) {
			if (!UserProfile.RewardedVideoShowed || !AppUsers.IsRegistered) {
				ChangeState(State.ReplayRequest);
				tScale = Time.timeScale;
				Time.timeScale = 0f;
				return;
			}
		}
		StartCoroutine(WaitForEndGame(_won));
	}

	public void FBButton_OnClick() {
		if (AppUsers.Instance != null) {
			AppUsers.Instance.LoginFBAndRegisterUser(FBHandleReplaySuccess, null);
		}
		if (Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.LogAppEvent("TryToRegisterFacebook");
		}
	}

	public void RVButton_OnClick() {
		if (AdsManager.Instance != null) {
			AdsManager.Instance.ShowRewardedVideo(ADHandleReplaySuccess);
		}
		if (Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.LogAppEvent("TryToWatchRewardedVideo");
		}
		
	}

	void ADHandleReplaySuccess() {
		ChangeState(State.ReplayDone);
		replaysAmount--;
		if (OnReplaySuccess != null) {
			OnReplaySuccess();
		}
		// Only the video path sets this flag, which hides the video button on later replay offers.
		UserProfile.RewardedVideoShowed = true;
	}

	void FBHandleReplaySuccess() {		
		ChangeState(State.ReplayDone);
		replaysAmount--;
		if (OnReplaySuccess != null) {
			OnReplaySuccess();
		}
	}

	public void AchievementsButton() {
		AchievementsUI ui = (AchievementsUI)FindObjectOfType(typeof(AchievementsUI));
		if (ui != null) {
			ui.ShowProfileWindow();
		}
	}
	#endregion

	void ChangeState(State state) {
		this.state = state;
		// Every panel's visibility is recomputed from the new state, so no earlier panel stays
		// open; Normal shows both the game and the user panels.
		gamePanel.SetActive(state == State.Normal);
		pausePanel.SetActive(state == State.Pause);
		endPanel.SetActive(state == State.Complete);
		userPanel.SetActive(state == State.Normal);
		loadingPanel.SetActive(state == State.Loading);
		replayRequestPanel.SetActive(state == State.ReplayRequest);
		replayDonePanel.SetActive(state == State.ReplayDone);
		switch (state) {
		case State.Normal:
			break;
		case State.Pause:
			break;
		case State.Complete:
			break;
		case State.Loading:
			break;
		case State.ReplayDone:
			break;
		case State.ReplayRequest:
			FacebookLoginButton.SetActive(!AppUsers.IsRegistered);
			RewardedVideoButton.SetActive(!UserProfile.RewardedVideoShowed);
			break;
		}
	}

	private float tScale = 1f;
	private IEnumerator WaitForEndGame(bool won) {
		// WaitForSeconds uses scaled time, so the delay advances only while timeScale is above
		// zero.
		yield return new WaitForSeconds(endDelay);
		ChangeState(State.Complete);
		Time.timeScale = 0;
		if (AdsManager.Instance != null) {
			AdsManager.Instance.ShowInterstitial();
		}
		if (won) {
			if (!IsLastLevel) {
				// Saving the next level's unlocked status enables its button in the level menu.
				LevelsInfo.SetStatus(LevelsInfo.GetCurrentLevel() + 1, true);
			}
		}
	}
}
