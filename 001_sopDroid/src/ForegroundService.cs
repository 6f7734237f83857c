using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;

namespace sop.Droid
{
    /// <summary>
    /// Keeps location tracking alive in the background by running as a foreground service with an
    /// ongoing notification.
    /// </summary>
    [Service(Enabled = true)]
    public class ForegroundService : Service
    {
        const int ServiceNotificationId = 1;
        const string ChannelId = "MyForegroundServiceChannel";

        public override void OnCreate()
        {
            base.OnCreate();
        }

        /// <summary>
        /// A service started by StartForegroundService must call StartForeground quickly, so the
        /// channel and notification are built on every start.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Start the foreground service
            CreateNotificationChannel();
            var notification = BuildNotification();
            StartForeground(ServiceNotificationId, notification);

            // Sticky asks the system to recreate the service after it is killed, with a null
            // intent.
            return StartCommandResult.Sticky; // The service will be restarted if terminated
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        private Notification BuildNotification()
        {
            var notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.AddFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);

            // Immutable is required for pending intents on recent Android versions.
            var pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.Immutable);

            var notification = new NotificationCompat.Builder(this, ChannelId)
                .SetSmallIcon(2131165318)
                .SetContentTitle("Harbor Light")
                .SetContentText("Running in the background")
                .SetOngoing(true)
                .SetContentIntent(pendingIntent)
                .Build();

            return notification;
        }

        /// <summary>
        /// Channels exist only from Android O on; earlier versions ignore the channel id.
        /// </summary>
        private void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Creating a channel with an existing id does not change its importance later, so
                // edits here do not reach installed apps.
                var channel = new NotificationChannel(ChannelId, "Foreground Service Channel", NotificationImportance.Max);
                var manager = (NotificationManager)GetSystemService(NotificationService);
                manager.CreateNotificationChannel(channel);
            }
        }
    }
}
