using Android;
using Xunit;

namespace Tests
{
    public class PageCommandTests : AppTest
    {
        [Fact]
        public void RegistersTheSignedInUsersDevice()
        {
            Assert.Empty(Type("userid:42"));
            // The device id sent is the token the device gives out.
            Assert.Equal(new[] { $"GET /AjaxFunctions?action=AddDevice&appid=1&deviceid={Device.Token}&version=5.5&userId=42" }, Requests());
        }

        [Fact]
        public void UserZeroRegistersNothing()
        {
            Type("userid:0");
            Assert.Empty(Requests());
        }

        [Theory]
        [InlineData("tel:5550101", "dial: 5550101")]
        [InlineData("sms:5550101:Hello%20there", "open: sms:5550101?body=Hello there")]
        [InlineData("sms:5550101", "open: sms:5550101?body=Hi There")]
        [InlineData("mailto:ann@example.org", "open: mailto:ann@example.org")]
        [InlineData("sop:https://example.org/a", "open: https://example.org/a")]
        public void HandsTheLinkToThePhoneAndStaysOnThePage(string url, string shown)
        {
            Assert.Equal(new[] { shown }, Type(url));
        }

        [Fact]
        public void CallWithoutANumberAlertsThenGoesBack()
        {
            Assert.Equal(new[] { "alert: City Walk | You do not have phone number registered | OK" }, Type("tel:"));
            Assert.Equal(new[] { "webview: back" }, Type("ok"));
        }

        [Fact]
        public void KeepsRunningWhenTheSiteCannotBeReached()
        {
            // The site aborts every connection, yet the link must still load.
            Site.Server.Down = true;
            Assert.Contains("webview: load https://harborlight.example/events/5", Type("userid:42", "link https://harborlight.example/events/5"));
        }

        [Fact]
        public void ShowsNoInternetWhenOffline()
        {
            // The page is replaced before anything is loaded.
            Assert.Contains("page: NoInternet", Type("offline", "https://citywalk.example/shared/news"));
        }
    }
}
