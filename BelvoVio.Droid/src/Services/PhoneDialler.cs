using System;
using System.Reactive.Linq;
using Android.Content;
using BelvoVio.Features.Phone;

namespace BelvoVio.Droid.Services
{
    /// <summary>
    /// Hands the number to the phone's dialler (or to Skype) and reports how long the user was
    /// away, from leaving the app until coming back to it.
    /// </summary>
    public class PhoneDialler : IDialNumbers
    {
        private const int CallRequest = 1001;
        private readonly IActivityContext _context;

        public PhoneDialler(IActivityContext context)
        {
            _context = context;
        }

        public IObservable<TimeSpan?> Call(string phoneNumber, bool useSkype = false)
        {
            var intent = useSkype
                ? new Intent(Intent.ActionView, Android.Net.Uri.Parse("skype:" + phoneNumber + "?call"))
                : new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + Uri.EscapeDataString(phoneNumber)));

            return Observable.Defer(() =>
            {
                var started = DateTime.Now;
                return _context.StartActivityForResult(intent, CallRequest).Select(_ => (TimeSpan?)(DateTime.Now - started));
            });
        }
    }
}
