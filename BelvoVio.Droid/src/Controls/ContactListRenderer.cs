/*
 * Turns the shared contact-list control's show request into the Android contact picker and hands
 * the chosen phone number to the control's command. OnElementChanged attaches PickContact as the
 * element's OnShow callback. PickContact starts the picker through the activity context taken from
 * the app container, waits for the result, and reads the number column from the returned contact
 * row.
 */
using System;
using System.Reactive.Linq;
using Android.App;
using Android.Content;
using Android.Provider;
using Autofac;
using Belvovio.Droid.Controls;
using BelvoVio;
using BelvoVio.Controls;
using BelvoVio.Droid.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RvContactList), typeof(ContactListRenderer))]
namespace Belvovio.Droid.Controls
{
    /// <summary>
    /// Android side of RvContactList: showing the list opens the device's contact picker for phone
    /// numbers, and the picked contact's number goes to ContactSelectedCommand. A cancelled pick does
    /// nothing.
    /// </summary>
    public class ContactListRenderer : ViewRenderer<RvContactList, Android.Views.View>
    {
        private const int PickContactRequest = 1002;

        public ContactListRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<RvContactList> e)
        {
            base.OnElementChanged(e);
            // Detaching the callback from a replaced element stops that element calling into this
            // renderer after the swap.
            if (e.OldElement != null)
                e.OldElement.OnShow = null;
            if (e.NewElement != null)
                e.NewElement.OnShow = PickContact;
        }

        private void PickContact()
        {
            var activity = ((App)Xamarin.Forms.Application.Current).Container.Container.Resolve<IActivityContext>();
            var intent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);

            // Only a successful pick that carries a data URI gets through; a cancelled pick, or
            // one with no data, ends here without any effect.
            activity.StartActivityForResult(intent, PickContactRequest)
                .Where(r => r.Outcome == Result.Ok && r.Sender?.Data != null)
                .Subscribe(r =>
                {
                    var number = ContactsContract.CommonDataKinds.Phone.Number;
                    // The projection asks for the number column only. The using block closes the
                    // cursor on every path, including the early return.
                    using (var cursor = activity.Resolver.Query(r.Sender.Data, new[] { number }, null, null, null))
                    {
                        if (cursor == null || !cursor.MoveToFirst())
                            return;
                        // Element may be gone by the time the picker returns, so the null checks
                        // skip the command rather than fail.
                        Element?.ContactSelectedCommand?.Execute(new RvContactList.RvPhoneContact { Phone = cursor.GetString(cursor.GetColumnIndex(number)) });
                    }
                });
        }
    }
}
