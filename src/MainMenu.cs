/*
 * Drives the start menu as a state machine in which ChangeState turns on the panel matching the
 * new state and turns every other panel off. Start runs Loading, which shows the init panel and
 * then either holds on a one-time offline notice or advances through BackButton. BackButton, also
 * bound to Escape, moves each state to its parent. The social and email login callbacks return to
 * the menu on success.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
 public GameObject initPanel;
 public GameObject mainPanel;
 public GameObject settingsPanel;
 public GameObject levelsPanel;
 public GameObject exitPanel;
 public GameObject loadingPanel;
 public GameObject tutorialPanel;
 public GameObject socialPanel;
 public GameObject emailPanel;

 public bool tutorial;
 public bool requireInternet;
 public bool login;
 public bool useEnergy;
 public Text notify;
 public GameObject confirmButton;
 public GameObject energyBar;
 public InputField emailInputField;

 public enum State
 {
  Init,
  Social,
  Email,
  Menu,
  Tutorial,
  Settings,
  Levels,
  Loading,
  Achievement,
  Exit
 }
 public State state;
 /// <summary>
 /// Set in Awake, so the last MainMenu to wake replaces any earlier one.
 /// </summary>
 public static MainMenu Instance;

 private void Awake()
 {
  Instance = this;

  // The dictionary and language are set in Awake so they are ready before Start methods in this
  // scene look up text.
  Localization.setDictionary("xml/localisation");
  Localization.setLanguage("language");
 }

 private void Start()
 {
  Loading();
 }

 private void Update()
 {
  if (Input.GetKeyDown(KeyCode.Escape))
  {
   BackButton();
  }
 }

 /// <summary>
 /// Static, so the offline notice appears at most once per app run even if the menu is loaded
 /// again.
 /// </summary>
 private static bool noInternetWindowShowed = false;

 private void Loading()
 {
  Screen.sleepTimeout = SleepTimeout.NeverSleep;
  Application.runInBackground = true;
  Time.timeScale = 1;

  initPanel.SetActive(true);
  mainPanel.SetActive(false);

  settingsPanel.SetActive(false);
  levelsPanel.SetActive(false);
  exitPanel.SetActive(false);

  notify.text = "Loading...";
  confirmButton.SetActive(false);

  // When offline, the notice and confirm button stay up instead of advancing. Otherwise
  // BackButton, with state still at Init, picks Menu or Social.
  if (requireInternet && Application.internetReachability == NetworkReachability.NotReachable && !noInternetWindowShowed)
  {
   notify.text = "For full functionality need internet connection.";
   confirmButton.SetActive(true);


   noInternetWindowShowed = true;
  }

  else
  {
   BackButton();
  }
 }

 public void PlayButton()
 {
  // With the tutorial on, the first press shows the tutorial. A second press goes to levels when a
  // level list exists and loads level 1 otherwise. With the tutorial off, the press goes straight
  // to levels or to level 1.
  if (tutorial && state != State.Tutorial)
  {
   tutorialPanel.SetActive(true);
   mainPanel.SetActive(false);
   state = State.Tutorial;
  }

  else if (!tutorial && LevelsInfo.HasLevels)
  {
   state = State.Levels;
   LevelsButton();
  }

  else if (LevelsInfo.HasLevels && state == State.Tutorial)
  {
   state = State.Levels;
   tutorialPanel.SetActive(false);
   LevelsButton();
  }

  else if (!LevelsInfo.HasLevels)
  {
   LoadLevel(1);
  }
 }

 public void LoadLevel(int id)
 {
  // The loading panel is switched on before the level load is requested.
  ChangeState(State.Loading);
  LevelsInfo.LoadLevel(id);
 }

 public void LevelsButton()
 {
  ChangeState(State.Levels);
 }

 public void SettingsButton()
 {
  ChangeState(State.Settings);
 }

 public void AchievementsButton()
 {
  if (AchievementsUI.Instance != null)
  {
   AchievementsUI.Instance.ShowProfileWindow();
  }
 }

 public void ExitButton()
 {
  Application.Quit();
 }

 public void BackButton()
 {
  // Tutorial, Loading and Achievement have no case, so Back or Escape does nothing in those
  // states.
  switch (state)
  {
   case State.Init:
    // Skips the social login screen when login is off or the user is already registered.
    if (!login || AppUsers.IsRegistered)
    {
     ChangeState(State.Menu);
    }
    else
    {
     ChangeState(State.Social);
    }
    break;

   case State.Social:
    ChangeState(State.Menu);
    // Leaving the social screen without logging in shows an interstitial ad.
    AdsManager.Instance.ShowInterstitial();
    break;

   case State.Email:
    ChangeState(State.Social);
    break;

   case State.Menu:
    // Back from the menu opens the exit confirmation instead of quitting.
    ChangeState(State.Exit);
    break;

   case State.Levels:
    ChangeState(State.Menu);
    break;

   case State.Settings:
    ChangeState(State.Menu);
    break;

   case State.Exit:
    ChangeState(State.Menu);
    break;
  }
 }

 private void ChangeState(State state)
 {
  this.state = state;
  initPanel.SetActive(state == State.Init);
  mainPanel.SetActive(state == State.Menu);

  settingsPanel.SetActive(state == State.Settings);
  levelsPanel.SetActive(state == State.Levels);
  exitPanel.SetActive(state == State.Exit);
  loadingPanel.SetActive(state == State.Loading);
  tutorialPanel.SetActive(state == State.Tutorial);
  socialPanel.SetActive(state == State.Social);
  emailPanel.SetActive(state == State.Email);

  switch (state)
  {
   case State.Init:
    break;
   case State.Social:
    break;
   case State.Email:
    break;
   case State.Menu:
    break;
   case State.Levels:
    break;
   case State.Settings:
    break;
   case State.Exit:
    break;
  }
 }

 public void FBButton_OnClick()
 {
  if (AppUsers.Instance != null)
  {
   // The failure callback is null, so only success is handled, and success returns to the menu.
   AppUsers.Instance.LoginFBAndRegisterUser(FBHandleSuccess, null);
  }

  if (Facebook.Unity.FB.IsInitialized)
  {
   Facebook.Unity.FB.LogAppEvent("TryToRegisterFacebook");
  }
 }

 public void EmailButton_OnClick()
 {
  ChangeState(State.Email);
 }

 public void ConfirmEmailButton_OnClick()
 {
  string email = emailInputField.text;
  RegexUtilities reg = new RegexUtilities();
  if (reg.IsValidEmail(email))
  {
   AppUsers.Instance.LoginEmailAndRegisterUser(email, EmailHandleSuccess, null);
  }
  else
  {
   // The error text replaces the typed address in the field itself, so the user has to clear it
   // before retyping.
   emailInputField.text = "Invalid e-mail...";
  }

  // The attempt is logged whether or not the address passed validation.
  if (Facebook.Unity.FB.IsInitialized)
  { 
   Facebook.Unity.FB.LogAppEvent("TryToRegisterEMail");
  }
 }

 private void FBHandleSuccess()
 {
  ChangeState(State.Menu);
 }

 private void EmailHandleSuccess()
 {
  ChangeState(State.Menu);
 }
}
