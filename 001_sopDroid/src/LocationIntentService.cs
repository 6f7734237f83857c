using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;

namespace sop.Droid
{
    /// <summary>
    /// Does no work itself; stopping it also removes location updates.
    /// </summary>
    [Service(Exported = false)]
    class LocationIntentService : Service
    {
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            MainActivity.mainActivity.RemoveLocationUpdates();
        }

        public override bool StopService(Intent name)
        {
            return base.StopService(name);
        }
    }
}
