using Android.Media;
using Android.OS;
using Android.Support.V4.Media;
using Android.Support.V4.Media.Session;
using Android.Views;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Media.App;
using static AndroidX.Media.App.NotificationCompat;


namespace sop.Droid
{
    /// <summary>
    /// Routes media session transport commands straight to the one player handed in at
    /// construction.
    /// </summary>
    public class MediaSessionCallback : MediaSessionCompat.Callback
    {
        private readonly MediaPlayer mediaPlayer;

        public MediaSessionCallback(MediaPlayer player)
        {
            mediaPlayer = player;
        }

        public override void OnPlay()
        {
            mediaPlayer.Start();
        }

        public override void OnPause()
        {
            mediaPlayer.Pause();
        }

        /// <summary>
        /// A stopped MediaPlayer must be prepared again before Start works, so Stop is followed by
        /// an asynchronous prepare.
        /// </summary>
        public override void OnStop()
        {
            mediaPlayer.Stop();
            mediaPlayer.PrepareAsync();
        }
    }
}
