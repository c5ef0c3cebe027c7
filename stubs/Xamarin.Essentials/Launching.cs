// Stand-in for Xamarin.Essentials (its served build throws on every call): called members only.
// Each call hands the device a URI through Xamarin.Forms' Device.OpenUri (the platform's
// OpenUriAction), as Android receives an intent: http(s) to browse or open a document, tel: to
// dial, mailto: to compose an email, geo: to show a place on a map.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task<bool> OpenAsync(Uri uri)
        {
            Device.OpenUri(uri);
            return Task.FromResult(true);
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Device.OpenUri(uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }
            Device.OpenUri(new Uri("tel:" + number));
        }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }
            var at = string.Format(CultureInfo.InvariantCulture, "{0},{1}", location.Latitude, location.Longitude);
            Device.OpenUri(new Uri($"geo:{at}?q={at}"));
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            var fields = new List<string>();
            // The first recipient is the address; the others go in a "to" field (a comma list
            // after "mailto:" is no valid System.Uri).
            var to = message.To ?? new List<string>();
            if (to.Count > 1)
            {
                fields.Add("to=" + string.Join(",", to.Skip(1)));
            }
            if (!string.IsNullOrEmpty(message.Subject))
            {
                fields.Add("subject=" + Uri.EscapeDataString(message.Subject));
            }
            if (!string.IsNullOrEmpty(message.Body))
            {
                fields.Add("body=" + Uri.EscapeDataString(message.Body));
            }
            Device.OpenUri(new Uri("mailto:" + to.FirstOrDefault() + (fields.Count > 0 ? "?" + string.Join("&", fields) : "")));
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }
}
