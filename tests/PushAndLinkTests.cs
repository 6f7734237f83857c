using System.Linq;
using Android;
using Xunit;

namespace Tests
{
    public class PushAndLinkTests : AppTest
    {
        [Fact]
        public void ATappedNotificationOpensItsOwnUrl()
        {
            Assert.Equal("notification 0: Hello | See this", Type("push title=Hello|body=See this|url=https://harborlight.example/news/1").Last());
            Assert.Contains("webview: load https://harborlight.example/news/1", Type("tap"));
            // A second push must replace the url a tap opens, not keep the first one.
            Type("push title=More|body=And this|url=https://harborlight.example/news/2");
            Assert.Contains("webview: load https://harborlight.example/news/2", Type("tap"));
        }

        [Fact]
        public void ANotificationWithoutTitleOrBodyOrAnAppUrlOpensTheEntryPage()
        {
            // The url is not on the app's site, so it is ignored, and the title and body take
            // their default text.
            Assert.Equal("notification 0: Harbor Light | Notification Successfully Received", Type("push url=https://example.org/x").Last());
            Assert.DoesNotContain(Type("tap"), line => line.Contains("example.org/x"));
        }

        [Fact]
        public void ANewTokenRegistersTheDeviceAgain()
        {
            Type("userid:42", "token");
            Assert.Contains($"GET /AjaxFunctions?action=AddDevice&appid=1&deviceid={Device.Token}&version=5.5&userId=42", Requests());
        }

        [Fact]
        public void ANewTokenWithNoUserSendsNothing()
        {
            Type("token");
            Assert.Empty(Requests());
        }

        [Fact]
        public void AnAppLinkOpensItsPage()
        {
            Assert.Contains("webview: load https://harborlight.example/events/5", Type("link https://harborlight.example/events/5"));
            // The path of the link goes to the site as the exception text.
            Assert.Equal(new[] { "POST /api.aspx?action=AddDeviceException {\"deviceId\":\"tester\",\"exception\":\"/events/5\"}" }, Requests());
        }

        [Fact]
        public void TheWebViewKeepsItsTouches()
        {
            Assert.Equal(new[] { "webview: parent may not intercept" }, Type("touch"));
        }
    }
}
