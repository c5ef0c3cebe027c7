using System;
using System.Reactive.Linq;
using Android.Content;
using BelvoVio.Features.Apps;

namespace BelvoVio.Droid.Services
{
    /// <summary>
    /// Opens another app (or a document in whichever app shows it) and reports how long the user
    /// spent there before coming back.
    /// </summary>
    public class ExternalApps : IOpenApps
    {
        private const int OpenRequest = 1002;
        private readonly IActivityContext _context;

        public ExternalApps(IActivityContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The app's Android address: a bare scheme such as "mailto" becomes "mailto:".
        /// </summary>
        public IObservable<TimeSpan?> Open(ExternalApp App)
        {
            var url = App.AndroidUrl.Contains(":") ? App.AndroidUrl : App.AndroidUrl + ":";
            return Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }

        public IObservable<TimeSpan?> Open(Uri App, string name)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(App.AbsoluteUri));
            return Start(Intent.CreateChooser(intent, name));
        }

        private IObservable<TimeSpan?> Start(Intent intent)
        {
            return Observable.Defer(() =>
            {
                var started = DateTime.Now;
                return _context.StartActivityForResult(intent, OpenRequest).Select(_ => (TimeSpan?)(DateTime.Now - started));
            });
        }
    }
}
