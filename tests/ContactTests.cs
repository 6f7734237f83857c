using Android;
using Xunit;

namespace Tests
{
    public class ContactTests : AppTest
    {
        public ContactTests()
        {
            // Contact 1 has a quote in its name; contact 2 has neither email nor phone, so the
            // page gets empty strings for them.
            Type("contact Ann O'Neil|ann@example.org|555 0101", "contact Bob||");
        }

        [Fact]
        public void GivesThePickedContactToThePage()
        {
            Assert.Equal(new[] { "permission: android.permission.READ_CONTACTS granted", "activity: android.intent.action.PICK" }, Type("selectcontact:pickedContact"));
            // JavaScriptStringEncode writes the quote as \u0027, which JavaScript reads as '.
            Assert.Equal(new[] { @"js: pickedContact('Ann O\u0027Neil','ann@example.org');" }, Type("pick 1"));
            // Only the last shown line is kept, since the permission and picker lines come first
            // again.
            Assert.Equal(new[] { "js: pickedContact('Bob','');" }, Type("selectcontact:pickedContact", "pick 2")[^1..]);
        }

        [Fact]
        public void UsesTheDefaultCallbackForOneThatIsNoFunctionName()
        {
            // The text after the colon is not a plain function name, so the contact goes to the
            // default callback.
            Assert.Equal(new[] { "js: SelectContactCallback('Bob','');" }, Type("selectcontact:alert(1)", "pick 2")[^1..]);
        }

        [Fact]
        public void OpensNoPickerWithoutPermission()
        {
            Device.DenyPermissions = true;
            Assert.Equal(new[] { "permission: android.permission.READ_CONTACTS denied" }, Type("selectcontact:pickedContact", "pick 1"));
        }
    }
}
