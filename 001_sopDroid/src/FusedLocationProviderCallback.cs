using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Android.Gms.Location;
using Xamarin.Essentials;

namespace sop.Droid
{
    /// <summary>
    /// Receives fused location results and posts each one to the web service for the stored user
    /// id.
    /// </summary>
    public class FusedLocationProviderCallback : LocationCallback
    {
        private readonly MainActivity activity;
        protected HttpClient _client;
        /// <summary>
        /// Must be set before updates start, otherwise locations are sent for user 0.
        /// </summary>
        public int _userId;

        public FusedLocationProviderCallback(MainActivity activity)
        {
            this.activity = activity;
            _client = new HttpClient();
        }

        public override void OnLocationAvailability(LocationAvailability locationAvailability)
        {

        }

        /// <summary>
        /// Async void callback, so errors cannot reach the caller; the empty catch drops every
        /// failure, network errors included.
        /// </summary>
        public async override void OnLocationResult(LocationResult result)
        {
            try
            {
                // With no internet connection the fix is dropped, not queued.
                if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                {


                    if (result != null && result.Locations != null && result.Locations.Any())
                    {
                        // Only the first location of a batch is sent.
                        var location = result.Locations.First();
                        // Coordinates use the invariant culture, so the query string always has a
                        // decimal point.
                        var url = "https://harborlight.example/AjaxFunctions?action=addlocation&userid=" + _userId.ToString() + "&lat=" + location.Latitude.ToString(CultureInfo.InvariantCulture) + "&lng=" + location.Longitude.ToString(CultureInfo.InvariantCulture);
                        await _client.GetStringAsync(url);

                    }
                }
            }
            catch { }
        }
    }
}
