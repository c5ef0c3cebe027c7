// Stand-in for Xamarin.GooglePlayServices.Basement and Xamarin.Firebase.Iid: this device has Play services, and
// an instance-id token made once per installation.
using System;
using Android.Content;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
        public const int ServiceInvalid = 9;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>The installed Play services; this device has them, up to date.</summary>
        internal int State { get; set; } = ConnectionResult.Success;

        public int IsGooglePlayServicesAvailable(Context context) => State;

        public bool IsUserResolvableError(int errorCode)
        {
            return errorCode == ConnectionResult.ServiceMissing || errorCode == ConnectionResult.ServiceVersionUpdateRequired || errorCode == ConnectionResult.ServiceDisabled || errorCode == ConnectionResult.ServiceInvalid;
        }

        public string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case ConnectionResult.Success: return "SUCCESS";
                case ConnectionResult.ServiceMissing: return "SERVICE_MISSING";
                case ConnectionResult.ServiceVersionUpdateRequired: return "SERVICE_VERSION_UPDATE_REQUIRED";
                case ConnectionResult.ServiceDisabled: return "SERVICE_DISABLED";
                case ConnectionResult.ServiceInvalid: return "SERVICE_INVALID";
                default: return "UNKNOWN_ERROR_CODE(" + errorCode + ")";
            }
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        static readonly Lazy<FirebaseInstanceId> Default = new Lazy<FirebaseInstanceId>(() => new FirebaseInstanceId());

        public static FirebaseInstanceId Instance => Default.Value;

        /// <summary>Made on first use; the device tells the app's instance-id services when it is new.</summary>
        public string Token { get; } = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ":APA91b" + Guid.NewGuid().ToString("N");

        public string Id => Token.Substring(0, Token.IndexOf(':'));
    }

    /// <summary>Receives com.google.firebase.INSTANCE_ID_EVENT when the token is created or changes.</summary>
    public class FirebaseInstanceIdService : Android.App.Service
    {
        public virtual void OnTokenRefresh() { }
    }
}
