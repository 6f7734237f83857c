// Stand-in for the Xamarin.CommunityToolkit package, which is not served here: the one member the app calls.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
