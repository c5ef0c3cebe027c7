using System;
using Android.Content;

namespace BelvoVio.Droid.Services
{
    /// <summary>
    /// The running activity as shared code needs it: start screens, await their results and ask
    /// for permissions.
    /// </summary>
    public interface IActivityContext
    {
        ContentResolver Resolver { get; }
        void StartActivity(Intent intent);
        IObservable<Belvovio.Droid.Common.ActivityResult> StartActivityForResult(Intent intent, int requestCode);
        Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter);
        IObservable<Belvovio.Droid.Common.PermissionResults> RequestPermission(params string[] permission);
    }
}
