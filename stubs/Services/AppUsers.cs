// Stand-in for the sign-in service: a login registers the user, kept in PlayerPrefs, and calls the
// success callback.
using System;
using UnityEngine;

public class AppUsers : MonoBehaviour {
	public static AppUsers Instance;
	public static bool IsRegistered => PlayerPrefs.GetString("registeredUser") != "";

	void Awake() {
		Instance = this;
	}

	public void LoginFBAndRegisterUser(Action onSuccess, Action onFail) => Register("facebook", onSuccess);

	public void LoginEmailAndRegisterUser(string email, Action onSuccess, Action onFail) => Register(email, onSuccess);

	void Register(string user, Action onSuccess) {
		PlayerPrefs.SetString("registeredUser", user);
		Debug.Log("AppUsers: registered " + user);
		onSuccess();
	}
}
