// Plain stand-in for the Simple Android Notifications device service: it keeps the list of pending
// reminders and logs what it is asked to do; nothing reaches a device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications {
	public static class NotificationManager {
		public static List<DateTime> pending = new List<DateTime>();

		public static void CancelAll() {
			Debug.Log("[Notification] cancel " + pending.Count + " pending");
			pending.Clear();
		}

		public static void AndroidSetLocalPushs() {
			pending.Add(DateTime.Now.AddDays(1));
			Debug.Log("[Notification] reminder at " + pending[pending.Count - 1]);
		}
	}
}
