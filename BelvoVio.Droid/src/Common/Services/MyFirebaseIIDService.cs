/*
 * Firebase instance-ID service. On each token refresh it stores the current token in AppConst and
 * pushes true to NotificationSubscription, so its subscribers learn of the new token.
 */
using Android.App;
using Firebase.Iid;
using BelvoVio;


namespace Belvovio.Droid.Common.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            AppConst.NotificationToken = refreshedToken;
            AppConst.NotificationSubscription.OnNext(true);
        }
    }
}
