/*
 * On Android only, schedules three local notifications, ids 1 to 3, after delay, 2×delay and
 * 3×delay seconds. Each shows the title and a randomly chosen entry of strings.
 */
using System;
using UnityEngine;

public class Notifications : MonoBehaviour {
	public int delay = 0;
	public string title;
	public string[] strings;
	// Use this for initialization
	void Start() {
		if (Application.platform == RuntimePlatform.Android) {
			LocalNotification.SendNotification(1, TimeSpan.FromSeconds(delay), title, strings[UnityEngine.Random.Range(0, strings.Length)]);
			LocalNotification.SendNotification(2, TimeSpan.FromSeconds(delay*2), title, strings[UnityEngine.Random.Range(0, strings.Length)]);
			LocalNotification.SendNotification(3, TimeSpan.FromSeconds(delay*3), title, strings[UnityEngine.Random.Range(0, strings.Length)]);
		}
	}
}
