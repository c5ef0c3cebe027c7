// Stand-in device: the stock apps that answer the app's intents (phone, email, browser, maps, settings, files),
// and what each shows when it opens.
using System;
using System.Linq;
using Android.Content;

namespace Android.Emulation
{
    static class OtherApps
    {
        public sealed class Target
        {
            public string Name;
            public string Summary;
            /// <summary>What the user can pick on the app's screen, and the result each returns to the caller.</summary>
            public System.Collections.Generic.List<(string Text, Intent Result)> Choices;
        }

        static Target T(string name, string summary) => new Target { Name = name, Summary = summary };

        /// <summary>Null when no installed app handles the intent.</summary>
        public static Target Resolve(Intent intent)
        {
            var scheme = intent.Data?.Scheme?.ToLowerInvariant();
            var data = intent.Data?.ToString();
            switch (intent.Action)
            {
                case Intent.ActionChooser:
                    // The chooser list is never shown. The inner intent goes straight to the app
                    // that handles it, and the chooser's title is only added to the summary.
                    // Android would first show the list of apps.
                    var inner = intent.GetExtra(Intent.ExtraIntent) as Intent;
                    var chosen = inner == null ? null : Resolve(inner);
                    return chosen == null ? null : T(chosen.Name, "(chosen from \"" + intent.GetStringExtra(Intent.ExtraTitle) + "\") " + chosen.Summary);
                case Intent.ActionDial:
                case Intent.ActionCall:
                    return scheme == "tel" ? T("Phone", (intent.Action == Intent.ActionCall ? "calling " : "dialling ") + intent.Data.SchemeSpecificPart) : null;
                case Intent.ActionSendto:
                    return scheme == "mailto" ? Email(intent, intent.Data.SchemeSpecificPart) : scheme == "sms" || scheme == "smsto" ? T("Messages", "new message to " + intent.Data.SchemeSpecificPart) : null;
                case Intent.ActionSend:
                    // Any send intent opens the mail app whatever its type. Android offers every
                    // app whose filter matches the type.
                    return Email(intent, null);
                case Intent.ActionPick:
                    return Contacts.Picker(intent);
                case Intent.ActionMain:
                    return intent.Package != null && Phone.PackageManager.GetLaunchIntentForPackage(intent.Package) != null ? T(intent.Package, "opened") : null;
                case Intent.ActionView:
                    if (intent.Package != null && Phone.PackageManager.GetLaunchIntentForPackage(intent.Package) == null) return null;
                    switch (scheme)
                    {
                        case "tel": return T("Phone", "dialling " + intent.Data.SchemeSpecificPart);
                        case "mailto": return Email(intent, intent.Data.SchemeSpecificPart);
                        case "geo":
                        case "google.navigation": return T("Maps", "showing " + Uri.UnescapeDataString(data));
                        case "http":
                        case "https":
                            var u = new Uri(data);
                            return u.Host.StartsWith("maps.") || u.AbsolutePath.StartsWith("/maps") ? T("Maps", "showing " + data) : T("Chrome", "browsing " + data);
                        case "market": return T("Play Store", "showing " + data);
                        case "content":
                        case "file":
                            return T("Files", "viewing " + data + (intent.Type == null ? "" : " (" + intent.Type + ")"));
                    }
                    return null;
                default:
                    return intent.Action != null && intent.Action.StartsWith("android.settings.") ? T("Settings", intent.Action.Substring("android.settings.".Length).Replace('_', ' ').ToLowerInvariant()) : null;
            }
        }

        static Target Email(Intent intent, string mailtoAddress)
        {
            var to = (intent.GetStringArrayExtra(Intent.ExtraEmail) ?? new string[0]).ToList();
            if (!string.IsNullOrEmpty(mailtoAddress)) to.Insert(0, mailtoAddress);
            var cc = intent.GetStringArrayExtra(Intent.ExtraCc) ?? new string[0];
            var parts = "new email to " + string.Join(", ", to);
            if (cc.Length > 0) parts += "; cc " + string.Join(", ", cc);
            var subject = intent.GetStringExtra(Intent.ExtraSubject);
            if (subject != null) parts += "; subject \"" + subject + "\"";
            var text = intent.GetStringExtra(Intent.ExtraText);
            if (text != null) parts += "; body \"" + text + "\"";
            return T("Gmail", parts);
        }
    }
}
