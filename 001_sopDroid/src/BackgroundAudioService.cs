using Android.Media;
using Android.Support.V4.Media;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using AndroidX.Core.App;
using M = AndroidX.Media;
using Android.Support.V4.Media.Session;
using Android.Views;
using AndroidX.Core.Content;

namespace sop.Droid
{

    /// <summary>
    /// Plays audio as a foreground service whose notification offers play, pause and stop.
    /// </summary>
    [Service]
    public class BackgroundAudioService : Service
    {
        private MediaPlayer mediaPlayer;
        private MediaSessionCompat mediaSession;
        private const int NotificationId = 1;
        private const string ChannelId = "audio_channel";

        /// <summary>
        /// The player must exist before the session, because the session callback holds on to it.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            InitializeMediaPlayer();
            InitializeMediaSession();
        }

        /// <summary>
        /// A sticky restart passes a null intent, which starts the player as a command with no action
        /// does.
        /// </summary>
        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            if(intent?.Action != null)
            {
                if (intent.Action.Equals("com.sop.sop.ACTION_PLAY"))
                    mediaPlayer.Start();
                else if (intent.Action.Equals("com.sop.sop.ACTION_PAUSE"))
                    mediaPlayer.Pause();
                else if (intent.Action.Equals("com.sop.sop.ACTION_STOP"))
                    mediaPlayer.Stop();
            }
            else
            {
                // Handle the start command, such as starting the audio playback
                mediaPlayer.Start();
            }
            // The notification is shown on every command.
            ShowNotification("SOP Media Player");
            return StartCommandResult.Sticky;
        }



        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        /// <summary>
        /// Released after stopping so the player and session give back native resources.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            mediaPlayer.Stop();
            mediaSession.Release();
            mediaPlayer.Release();
        }

               

        /// <summary>
        /// No data source is set here, so playback needs one set elsewhere.
        /// </summary>
        private void InitializeMediaPlayer()
        {
            mediaPlayer = new MediaPlayer();
        }

        private void InitializeMediaSession()
        {

            // The session uses the application context so it does not depend on an activity's
            // lifetime.
            mediaSession = new MediaSessionCompat(global::Android.App.Application.Context, "YourMediaSessionTag");
            mediaSession.SetCallback(new MediaSessionCallback(mediaPlayer));
            mediaSession.Active = true;
        }



        private void ShowNotification(string message)
        {
            // Create an intent that will be fired when the user taps the notification
            Intent notificationIntent = new Intent(this, typeof(MainActivity));
            notificationIntent.SetFlags(ActivityFlags.SingleTop);
            // Request code 0 is also used for the service intents below, but they target a
            // different component.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, notificationIntent, PendingIntentFlags.Immutable);


            // Create the play intent
            Intent playIntent = new Intent(this, typeof(BackgroundAudioService));
            playIntent.SetAction("com.sop.sop.ACTION_PLAY");
            // Each action gets its own intent action string, so the three pending intents stay
            // separate even with the same request code.
            PendingIntent playPendingIntent = PendingIntent.GetService(this, 0, playIntent, PendingIntentFlags.Immutable);

            // Create the pause intent
            Intent pauseIntent = new Intent(this, typeof(BackgroundAudioService));
            pauseIntent.SetAction("com.sop.sop.ACTION_PAUSE");
            PendingIntent pausePendingIntent = PendingIntent.GetService(this, 0, pauseIntent, PendingIntentFlags.Immutable);

            // Create the stop intent
            Intent stopIntent = new Intent(this, typeof(BackgroundAudioService));
            stopIntent.SetAction("com.sop.sop.ACTION_STOP");
            PendingIntent stopPendingIntent = PendingIntent.GetService(this, 0, stopIntent, PendingIntentFlags.Immutable);

            // Create the MediaSession token
            MediaSessionCompat.Token mediaSessionToken = mediaSession.SessionToken;

            // Build the notification
            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(MainActivity.mainActivity, ChannelId)
                .SetSmallIcon(2131165210)
                .SetContentTitle("Background Audio")
                .SetContentText(message)
                .SetOngoing(true)
                .SetContentIntent(pendingIntent)
                .AddAction(2131165210, "Play", playPendingIntent)
                .AddAction(2131165210, "Pause", pausePendingIntent)
                .AddAction(2131165210, "Stop", stopPendingIntent)
                .SetStyle(new M.App.NotificationCompat.MediaStyle().SetMediaSession(mediaSessionToken)
                    .SetShowActionsInCompactView(0, 1, 2));

            // Start the foreground service with the notification
            StartForeground(9000, notificationBuilder.Build());
        }
    }
}
