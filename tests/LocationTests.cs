using System.Globalization;
using System.Linq;
using Android;
using Xunit;

namespace Tests
{
    public class LocationTests : AppTest
    {
        [Fact]
        public void GivesTheCurrentLocationToThePage()
        {
            Assert.Equal(new[] { "js: showPosition(51.5,-0.12);" }, Type("gps 51.5 -0.12", "getlocation:showPosition"));
        }

        [Fact]
        public void SendsTheCurrentLocationToTheSiteWithNoCallback()
        {
            Type("userid:7", "gps 51.5 -0.12", "getlocation:");
            Assert.Contains("GET /AjaxFunctions?action=setcurrentlocation&userid=7&lat=51.5&lng=-0.12", Requests());
        }

        [Fact]
        public void ReportsNothingWithoutAFix()
        {
            // No gps line was typed, so the device has no fix to give.
            Assert.Empty(Type("getlocation:showPosition"));
        }

        [Fact]
        public void TracksTheLocationWhileAskedToOnAPhoneWithADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // In de-DE 51.5 is written 51,5; the site must still get a decimal point.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Type("userid:7");
                Assert.Equal(new[] { "dialog: Location Permissions | Please set the location permissions to 'Allow all the time' for this feature to work correctly." }, Type("starttracking:"));
                // Fine and coarse location were granted at the start; Android 13 grants background location alone.
                Assert.Equal(new[] { "permission: android.permission.ACCESS_BACKGROUND_LOCATION granted" }, Type("ok"));
                Assert.Equal(new[] { "service: started ForegroundService", "notification 1: Harbor Light | Running in the background", "location: updates on" }, Type("starttracking:"));
                Type("gps 51.5 -0.12", "gps 51.6 -0.13");
                Assert.Equal(new[] { "service: stopped ForegroundService", "location: updates off" }, Type("stoptracking:"));
                // A fix after tracking stopped must send nothing, so only two addlocation requests
                // are expected.
                Type("gps 51.7 -0.14");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // The two requests can reach the site in either order, so they are sorted before
            // comparing.
            Assert.Equal(new[]
            {
                "GET /AjaxFunctions?action=addlocation&userid=7&lat=51.5&lng=-0.12",
                "GET /AjaxFunctions?action=addlocation&userid=7&lat=51.6&lng=-0.13",
            }, Requests().Where(request => request.Contains("addlocation")).OrderBy(request => request));
        }

        [Fact]
        public void TracksWithoutAskingForBackgroundLocationBeforeAndroid10()
        {
            // SDK 28 is Android 9, which has no background location permission, so no dialog comes
            // first.
            Device.SdkInt = 28;
            Type("userid:7");
            Assert.Contains("location: updates on", Type("starttracking:"));
            // The app's location service outlives the test, as it does the activity.
            Type("stoptracking:");
        }

        [Fact]
        public void NeitherStartsNorStopsTrackingWithoutAUser()
        {
            // No userid line was typed, so the user is still 0.
            Assert.Empty(Type("starttracking:", "stoptracking:"));
        }
    }
}
