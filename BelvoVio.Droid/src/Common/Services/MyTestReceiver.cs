/*
 * Non-exported receiver for "customIntent.Message" broadcasts. Any broadcast with extras becomes a
 * MatterNotification on the stream BaseActivity also feeds, with FromBackground false. A missing
 * matterId reads as 0, and "type" must name a NotificationType member or Enum.Parse throws.
 */
using System;
using Android.App;
using Android.Content;
using BelvoVio;


namespace Belvovio.Droid.Common.Services
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { "customIntent.Message" })]
    public class MyTestReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Extras != null)
            {
                AppConst.MatterNotificationStream.OnNext(new MatterNotification()
                {
                    MatterId = intent.Extras.GetInt("matterId"),
                    MatterTitle = intent.Extras.GetString("matterTitle"),
                    Type = (NotificationType)Enum.Parse(typeof(NotificationType), intent.Extras.GetString("type")),
                    FromBackground = false,
                });
            }
        }
    }
}
