using System.Linq;
using Android;
using sop;
using sop.Droid;
using SOP.Interfaces;
using Xunit;

// The app keeps static state, and its async code runs on as the phone's does, with no
// synchronization context.
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = -1)]

namespace Tests
{
    // Each test gets a new device and launches the app on it as the phone does (stubs/Phone).
    public abstract class AppTest
    {
        protected AppTest()
        {
            Site.Server.Start();
            Site.Server.Settle();
            Site.Server.Down = false;
            lock (Site.Server.Requests)
                Site.Server.Requests.Clear();
            Device.Reset();
            // What a new process of the app starts with.
            App._userId = 0;
            App._startUrl = null;
            ILocationService.JSCallback = null;
            IContactsService.JSCallback = null;
            Device.Launch(typeof(MainActivity));
        }

        // Types the lines on the phone and gives what the device showed meanwhile.
        protected static string[] Type(params string[] lines)
        {
            var before = Shown().Length;
            foreach (var line in lines)
                Device.Type(line);
            return Shown().Skip(before).ToArray();
        }

        protected static string[] Shown()
        {
            lock (Device.Shown)
                return Device.Shown.ToArray();
        }

        // What the site received once the app's requests have reached it.
        protected static string[] Requests()
        {
            Site.Server.Settle();
            lock (Site.Server.Requests)
                return Site.Server.Requests.ToArray();
        }
    }
}
