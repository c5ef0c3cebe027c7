/*
 * Extension methods on strings that hand a phone number, an email address or a support message to
 * the device's dialer or mail composer through Xamarin.Essentials. Each wraps its platform call in
 * a try block that discards every exception, so callers get no error back. The email methods
 * report success only through the optional onComplete callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace BelvoVio.Controls {
	public static class BrowserExtensions {

		// Places a call
		public static void PlacePhoneCall(this string number) {

			try {
				PhoneDialer.Open(number);
			}
			catch (ArgumentNullException) {
				//Ignore, will never be null
			}
			catch (FeatureNotSupportedException) {
				// Phone Dialer is not supported on this device.
			}
			catch (Exception) {
				// Other error has occurred.
			}
		}

		/// <summary>
		/// Being async void, this cannot be awaited by callers; onComplete runs only after
		/// ComposeAsync completes without throwing.
		/// </summary>
		public static async void SendEmail(this string email, string subject = "", Action onComplete = null)
		{
			var recipients = new List<string>();
			recipients.Add(email);
			try
			{
				await Email.ComposeAsync(new EmailMessage
				{
					Subject = subject,
					To = recipients
				});
				onComplete?.Invoke();
			}
			catch 
			{
			}
		}

		public static async void SendSupportEmail(this string content, string userName, string tenant, string supportEmail, Action onComplete = null)
		{
			var recipients = new List<string>();
			recipients.Add("support@helpdesk.example");
				
			// A null supportEmail leaves the fixed help-desk address as the only recipient.
			if (supportEmail !=null)
			{
				recipients.Add(supportEmail);
			}
				
			var profiles = Connectivity.ConnectionProfiles.ToList();
			// Reports WiFi whenever any active profile is WiFi, and Cellular otherwise, including
			// when no profiles are reported at all.
			var connection = profiles.Contains(ConnectionProfile.WiFi) ? "WiFi" : "Cellular";
            
			var bodyContent = content +
			                  "\n\n User: " + userName +
			                  "\n Tenant: " + tenant +
			                  "\n App: " + AppInfo.Name +
			                  "\n Version: " + AppInfo.VersionString +
			                  "\n\n Phone: " + DeviceInfo.Model +
			                  $"\n OS: {DeviceInfo.Platform} {DeviceInfo.Version}" +
			                  "\n ConnectionType: " + connection +
							  $"\n Language: {System.Globalization.CultureInfo.CurrentCulture}";

			try
			{
				await Email.ComposeAsync(new EmailMessage
				{
					Subject = "User App Issue",
					Body = bodyContent,
					To = recipients
				});
				onComplete?.Invoke();
			}
			catch(Exception)
			{
			}
		}
	}
}
