/*
 * Hosts the Xamarin.Forms app and connects it to Android activity callbacks. OnCreate sets the
 * Forms layouts and initialises Xamarin.Essentials. When Play Services is available, it also
 * builds the app container around an ActivityContext that wraps this activity's start-activity,
 * permission and receiver methods together with two subjects. OnActivityResult and
 * OnRequestPermissionsResult publish into those subjects, so container services can watch the
 * outcome of requests they start through the context. Hardware back and the toolbar home button go
 * to the top RvContentPage's BackCommand when it can run. OnResume turns intent extras into a
 * matter notification.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using BelvoVio.Droid;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Autofac;
using Android.Views;
using Android.Content.PM;
using System.Reactive.Subjects;
using Belvovio.Droid.Common;
using BelvoVio.Features.Navigation.Pages;
using System.Reactive.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using MelnoMex.Common.Client.Logging;
using BelvoVio.Features.Branding;
using BelvoVio.Helpers;
using System.Reactive.Concurrency;
using MelnoMex.Common.Client.Reactive;
using BelvoVio;
using Android.Gms.Common;

namespace BelvoVio.Droid
{
    public class BaseActivity : FormsAppCompatActivity
    {
        public static readonly string CHANNEL_ID = "my_notification_channel";
        /// <summary>
        /// Receives every OnActivityResult call and is handed to the ActivityContext in OnCreate,
        /// so code that starts activities through StartActivityForResult can observe their results.
        /// </summary>
        private readonly Subject<ActivityResult> _activityResults = new Subject<ActivityResult>();
        /// <summary>
        /// Fed by OnRequestPermissionsResult and passed to the same ActivityContext next to
        /// RequestPermissions, so permission requests made through the context have an observable
        /// answer.
        /// </summary>
        private Subject<PermissionResults> _permissionResults = new Subject<PermissionResults>();

        private ReporterErrorLogger _errorLogger;
        public const string TAG = "MainActivity";

        void CheckAndRequestIfNecessary(string[] permissions, int code)
        {
            try
            {
                if (ShouldShowRequestPermissionRationale(permissions.FirstOrDefault()))
                {
                    RequestPermissions(permissions, code);
                }
            }
            catch (System.Exception)
            {
            }
            CurrentThreadScheduler.Instance.Run(() => _permissionResults.OnNext(new PermissionResults() { Intent = permissions.FirstOrDefault(), Result = Permission.Granted }));
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            // Published before base handling; subscribers match their own request by RequestCode,
            // and data can be null when the started activity set no result intent.
            _activityResults.OnNext(new ActivityResult() { RequestCode = requestCode, Outcome = resultCode, Sender = data });
            base.OnActivityResult(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode,string[] permissions,[GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Xamarin.Essentials must receive this callback for its own permission requests to
            // complete. Only the first permission and its first grant result are then published,
            // so a multi-permission request reports one entry. Empty arrays give a null Intent and
            // the enum's default value.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            _permissionResults.OnNext(new PermissionResults() { Intent = permissions.FirstOrDefault(), Result = grantResults.FirstOrDefault() });
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Extras carrying a "type" on the activity's intent are treated as a matter notification
            // and published once. "type" must name a NotificationType member, or Enum.Parse throws.
            // FromBackground is not set here.
            if (Intent.Extras != null && Intent.Extras.GetString("type") != null)
            {
                AppConst.MatterNotificationStream.OnNext(new MatterNotification()
                {
                    MatterId = Intent.Extras.GetInt("matterId"),
                    MatterTitle = Intent.Extras.GetString("matterTitle"),
                    Type = (NotificationType)Enum.Parse(typeof(NotificationType), Intent.Extras.GetString("type"))
                });
                // Removing "type" stops a later OnResume on the same intent from publishing the
                // notification again; the matterId and matterTitle extras remain.
                Intent.RemoveExtra("type");
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the toolbar's up button. It follows the same rule as OnBackPressed below,
            // except that the fallback calls base.OnBackPressed and so skips this class's
            // override; both branches return base.OnOptionsItemSelected.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                var page = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() as RvContentPage;
                if (page?.BackCommand != null && page.BackCommand.CanExecute(null))
                {
                    page?.BackCommand.Execute(null);
                }
                else
                {
                    base.OnBackPressed();
                }
                return base.OnOptionsItemSelected(item);
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            // Topmost page of the main page's navigation stack. It is null when the stack is empty
            // or the page is not an RvContentPage, and either case falls through to default back
            // handling; a page takes over back by exposing a BackCommand whose CanExecute(null) is
            // true.
            var page = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault() as RvContentPage;
            if (page?.BackCommand != null && page.BackCommand.CanExecute(null))
            {
                page?.BackCommand?.Execute(null);
            }
            else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// There are three outcomes. Available returns true. A user-resolvable error only logs its
        /// text and returns false. Any other error logs, calls Finish on this activity and returns
        /// false. OnCreate builds no app container when this returns false.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Log.Debug(TAG, GoogleApiAvailability.Instance.GetErrorString(resultCode));
                }
                else
                {
                    Log.Debug(TAG, "This device is not supported");
                    Finish();
                }
                return false;
            }
            else
            {
                Log.Debug(TAG, "Google Play Services is available.");
                return true;
            }
        }

        void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }
            var name = CHANNEL_ID;
            var description = string.Empty;
            var channel = new Android.App.NotificationChannel(CHANNEL_ID, name, NotificationImportance.Default)
            {
                Description = description
            };

            var notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Forms reads these layout resources during base.OnCreate, so they must be assigned
            // before it.
            TabLayoutResource = Belvovio.Droid.Common.Resource.Layout.Tabbar;
            ToolbarResource = Belvovio.Droid.Common.Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            var singleton = HandlerScheduler.MainThreadScheduler;
            
            // Initialises Xamarin.Essentials with this activity; OnRequestPermissionsResult above
            // forwards permission results to it.
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            
            if (IsPlayServicesAvailable())
            {
                // Copies a Forms view's StyleId into the native view's ContentDescription once the
                // native view exists, but only when HasValue holds for the StyleId.
                Forms.ViewInitialized += (sender, e) => {
                    if (e.View.StyleId.HasValue() && e.NativeView != null)
                    {
                        e.NativeView.ContentDescription = e.View.StyleId;
                    }
                };

                // Builds the container with this activity as IActivityContext and adds the brand
                // and crash-logging modules to the builder.
                App.Initialise(
                    AppHost.Instance,
                    new DroidPlatformModule(
                        Acr.UserDialogs.UserDialogs.Instance,
                        new Services.ActivityContext(StartActivity, StartActivityForResult, _activityResults, RequestPermissions, _permissionResults, ContentResolver, RegisterReceiver)
                    ),
                    cb =>
                    {
                        cb.RegisterModule(AppBrand.Module);
                        cb.RegisterModule(Services.AppInsights.Create(this));
                        return cb;
                    }
                );
            }

            // In a right-to-left layout, if no available locale has the language "fa", the system
            // locale settings are opened in a new task and this activity finishes. This runs
            // whether or not the app container was built above.
            if (LayoutDirection == LayoutDirection.Rtl)
            {
                var isPersianInstalled = Java.Util.Locale.GetAvailableLocales().Any(l => l.Language == "fa");
                if (!isPersianInstalled)
                {
                    Intent intent = new Intent(Android.Provider.Settings.ActionLocaleSettings);
                    intent.AddFlags(ActivityFlags.NewTask);
                    StartActivity(intent);

                    base.Finish();

                }
            }

        }

    }
}
