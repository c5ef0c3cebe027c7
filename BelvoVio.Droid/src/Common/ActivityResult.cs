/*
 * Groups a request code, result outcome and returned intent as one value.
 */
using Android.App;
using Android.Content;

namespace Belvovio.Droid.Common
{
    public class ActivityResult
    {
        public int RequestCode { get; set; }
        public Result Outcome { get; set; }
        public Intent Sender { get; set; }
    }
}
