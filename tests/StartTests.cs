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
            Assert.Contains(Manifest.Permission.AccessFineLocation, Device.Granted);
            Assert.Contains(Manifest.Permission.AccessCoarseLocation, Device.Granted);
        }
    }
}
