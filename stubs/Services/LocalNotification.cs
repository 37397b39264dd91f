// Stand-in for the Android local-notification plug-in: prints what it schedules.
using System;
using UnityEngine;

public static class LocalNotification {
	public static void SendNotification(int id, TimeSpan delay, string title, string message) =>
		Debug.Log($"Notification {id} in {delay.TotalSeconds} s: {title}: {message}");
}
