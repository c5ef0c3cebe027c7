/*
 * Gives services a way to start activities, request permissions and register broadcast receivers
 * through delegates and result streams supplied by the host activity, without holding the activity
 * itself. Each request pairs an outgoing call with a read of a shared result stream. That call and
 * the subscription to the stream are both made inside the factory given to RrObservable.Create.
 */
using System;
using System.Reactive.Linq;
using Android.Content;
using MelnoMex.Common.Client.Reactive;

namespace BelvoVio.Droid.Services
{
    public class ActivityContext : IActivityContext
    {
        private readonly Action<Intent> _startActivity;
        private readonly Action<Intent, int> _startActivityForResult;
        private readonly IObservable<Belvovio.Droid.Common.ActivityResult> _resultStream;
        private readonly Action<string[], int> _permissionRequest;
        private readonly IObservable<Belvovio.Droid.Common.PermissionResults> _permissionsResults;
        private readonly ContentResolver _resolver;
        private readonly Func<BroadcastReceiver, IntentFilter, Intent> _registerReceiver;

        public ContentResolver Resolver => _resolver;

        public ActivityContext(Action<Intent> startActivity,
            Action<Intent, int> startActivityForResult,
            IObservable<Belvovio.Droid.Common.ActivityResult> resultStream, Action<string[], int> permissionRequest,
            IObservable<Belvovio.Droid.Common.PermissionResults> permissionsResults, ContentResolver resolver,
            Func<BroadcastReceiver, IntentFilter, Intent> registerReceiver)
        {
            _startActivity = startActivity;
            _startActivityForResult = startActivityForResult;
            _resultStream = resultStream;
            _permissionRequest = permissionRequest;
            _permissionsResults = permissionsResults;
            _resolver = resolver;
            _registerReceiver = registerReceiver;
        }

        /// <summary>
        /// Explicit interface implementation, so StartActivity is reachable only through an
        /// IActivityContext reference, not through ActivityContext directly.
        /// </summary>
        void IActivityContext.StartActivity(Intent intent)
        {
            _startActivity(intent);
        }

        public IObservable<Belvovio.Droid.Common.ActivityResult> StartActivityForResult(Intent intent, int requestCode)
        {
            return RrObservable.Create<Belvovio.Droid.Common.ActivityResult>(() =>
            {
                _startActivityForResult(intent, requestCode);
                // The result stream is shared by all requests, so it is filtered by request code.
                // For example, requestCode 7 ignores results carrying other codes and completes on
                // the first result with RequestCode 7.
                return _resultStream.FirstAsync(r => r.RequestCode == requestCode).FirstAsync();
            });
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            return _registerReceiver(receiver, filter);
        }

        public IObservable<Belvovio.Droid.Common.PermissionResults> RequestPermission(params string[] permission)
        {
            return RrObservable.Create<Belvovio.Droid.Common.PermissionResults>(() =>
            {
                // Every permission request uses request code 1, and the results stream is not
                // filtered, so the first PermissionResults emitted is taken as this request's
                // answer.
                _permissionRequest(permission, 1);
                return _permissionsResults.Do(_ => { }).FirstAsync();
            });
        }
    }
}
