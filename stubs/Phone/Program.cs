// The phone: does Android's part. It starts the site (stubs/Site), launches MainActivity as Android
// does, hands each typed line to the device (stubs/Android), and at the end of its input waits until
// the app's requests have reached the site.
Site.Server.Start();
Android.Device.Launch(typeof(sop.Droid.MainActivity));
for (string line; (line = System.Console.ReadLine()) != null;)
    Android.Device.Type(line);
Site.Server.Settle();
