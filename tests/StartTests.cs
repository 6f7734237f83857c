using Android;
using Xunit;

namespace Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void LoadsTheEntryPageAndAsksForLocation()
        {
            Assert.Contains("webview: load https://citywalk.example/shared/entrypage", Shown());
            // Granted at launch, before any line is typed.
            Assert.Contains(Manifest.Permission.AccessFineLocation, Device.Granted);
            Assert.Contains(Manifest.Permission.AccessCoarseLocation, Device.Granted);
        }

        [Fact]
        public void OpensTheNotificationSettingsWhenNotificationsAreOff()
        {
            Device.NotificationsEnabled = false;
            // The constructor's launch ran with notifications on, so launch again after turning
            // them off.
            Device.Launch(typeof(sop.Droid.MainActivity));
            Assert.Contains("activity: android.settings.APP_NOTIFICATION_SETTINGS", Shown());
        }
    }
}
