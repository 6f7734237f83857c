using System.Net.Http;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(sop.Droid.LocationService))]

namespace sop.Droid
{
    /// <summary>
    /// Tracks whether location updates were started so Stop only removes updates that exist.
    /// </summary>
    public class LocationService : SOP.Interfaces.ILocationService
    {
        private bool updating = false;

        protected HttpClient _client;
        protected int _userid;

        /// <summary>
        /// Must be called before Start so the user id is passed on.
        /// </summary>
        public override void Initialize(int userId)
        {
            _client = new HttpClient();
            _userid = userId;
        }

        /// <summary>
        /// Updating stays false when background permission is missing and the permission popup is
        /// shown instead.
        /// </summary>
        public async override void Start()
        {
            if (await MainActivity.mainActivity.RequestLocationUpdates(_userid))
            {
                updating = true;
            }
        }

        public override void Stop()
        {
            if (updating)
            {
                MainActivity.mainActivity.RemoveLocationUpdates();
                updating = false;
            }
        }

        /// <summary>
        /// Calls SetCurrentLocation only when a last known GPS fix exists; otherwise nothing is
        /// reported.
        /// </summary>
        public override void GetCurrentLocation()
        {
            double latitude, longitude;

            if (MainActivity.mainActivity.GetCurrentLocation(out latitude, out longitude))
            {
                SetCurrentLocation(latitude, longitude);
            }
        }
    }
}
