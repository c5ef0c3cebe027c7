/*
 * Contract for setting a notification from a time, title and message.
 */
using System;

namespace BelvoVio.Controls.Notifications {
	public interface INotification
	{
		void SetNotification(TimeSpan notificationTime, string title, string message);
	}
}
