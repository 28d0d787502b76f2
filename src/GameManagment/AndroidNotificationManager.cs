/*
 * Schedules Android local notifications and remembers, per title and body, the id the plugin
 * returned. Rescheduling the same message therefore replaces the earlier one instead of stacking a
 * second. The map from title:body to id is loaded from storage in Initialize, which must run
 * before any scheduling. It is written back as serialized text after each
 * ScheduleLocalNotification.
 */
using System;
using System.Collections.Generic;

using Assets.SimpleAndroidNotifications;

using Passage.Assets.Scripts.GameManagment;

using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
	public class AndroidNotificationManager : INotificationManager
	{
		private const string NotificationsHistoryKey = "Notifications_History";

		private readonly ITimeManager _timeManager;

		private readonly IStorageManager _storageManager;

		private readonly ISerializer _serializer;

		private Dictionary<string, int> _notifications;

		public AndroidNotificationManager(ITimeManager timeManager, IStorageManager storageManager, ISerializer serializer)
		{
			_timeManager = timeManager;
			_storageManager = storageManager;
			_serializer = serializer;
		}

		/// <summary>
		/// Always null; this manager supplies no device token.
		/// </summary>
		public byte[] DeviceToken
		{
			get { return null; }
		}

		public void Initialize()
		{
			_notifications = GetNotificationsHistory();
		}

		public void ScheduleLocalNotification(DateTime date, string title, string body)
		{
			// Cancelling first keeps at most one pending notification per key; the new id then
			// takes that key's place in the map.
			RemoveExistingLocalNotification(title, body);
			SendLocalNotification(date, title, body);
			SaveNotificationHistory();
		}

		/// <summary>
		/// A title "A" and body "B" map to the key A:B. If that key has a stored id, the entry is
		/// removed and the notification cancelled; otherwise nothing happens. Called on its own,
		/// this does not save the history.
		/// </summary>
		public void RemoveExistingLocalNotification(string title, string body)
		{
			var notificationKey = GetNotificationKey(title, body);
			var notificationId = GetNotificationId(notificationKey);
			if (notificationId != null)
			{
				RemoveNotification(notificationKey);
				NotificationManager.Cancel(notificationId.Value);
			}
		}

		private void SendLocalNotification(DateTime date, string title, string body)
		{
			// The delay is measured from the time manager's local time; a date already passed
			// gives a negative span, which is handed to the plugin unchanged.
			TimeSpan timeSpan = date - _timeManager.GetLocalTime();
			int id = NotificationManager.SendWithAppIcon(timeSpan, title, body, new Color(0f, 0.6f, 1f), NotificationIcon.Star);

			var notificationKey = GetNotificationKey(title, body);
			AddNotification(notificationKey, id);
		}

		private Dictionary<string, int> GetNotificationsHistory()
		{
			var notificationsHistory = _storageManager.GetStorageString(NotificationsHistoryKey);
			if (!string.IsNullOrEmpty(notificationsHistory))
			{
				// Stored text that deserializes to null yields an empty map, as does missing or
				// empty text.
				return _serializer.Deserialize<Dictionary<string, int>>(notificationsHistory) ?? new Dictionary<string, int>();
			}

			return new Dictionary<string, int>();
		}

		private void SaveNotificationHistory()
		{
			var notificationsHistory = _serializer.Serialize(_notifications);
			_storageManager.SetStorageValue(NotificationsHistoryKey, notificationsHistory);
		}

		private string GetNotificationKey(string title, string body)
		{
			return string.Format("{0}:{1}", title, body);
		}

		private int? GetNotificationId(string key)
		{
			if (_notifications.ContainsKey(key))
			{
				return _notifications[key];
			}
			return null;
		}

		private void AddNotification(string key, int value)
		{
			_notifications[key] = value;
		}

		private void RemoveNotification(string key)
		{
			if (_notifications.ContainsKey(key))
			{
				_notifications.Remove(key);
			}
		}
	}
}
