using Android.Content;
using BelvoVio.Features.Email;

namespace BelvoVio.Droid.Services
{
    /// <summary>
    /// Opens the device's email app with the message filled in; the user sends it from there.
    /// </summary>
    public class EmailComposer : IEmailComposer
    {
        private readonly IActivityContext _context;

        public EmailComposer(IActivityContext context)
        {
            _context = context;
        }

        public void Compose(string[] to, string[] cc, string subject, string body)
        {
            // A mailto: intent with no address reaches only email apps.
            var intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:"));
            intent.PutExtra(Intent.ExtraEmail, to ?? new string[0]);
            intent.PutExtra(Intent.ExtraCc, cc ?? new string[0]);
            intent.PutExtra(Intent.ExtraSubject, subject ?? "");
            intent.PutExtra(Intent.ExtraText, body ?? "");
            _context.StartActivity(intent);
        }
    }
}
