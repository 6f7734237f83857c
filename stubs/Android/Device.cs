// Stand-in for the Android device that runs the app. What it shows is printed, and kept in Shown for
// tests; each line typed on the phone (see README) is handed to Type as an act of its user or of the
// world outside.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Gms.Location;
using Android.Locations;
using Android.Provider;
using Firebase.Messaging;
using Xamarin.Forms.Platform.Android;
using Uri = Android.Net.Uri;

namespace Android
{
    public static class Device
    {
        public static readonly List<string> Shown = new List<string>();
        public static readonly HashSet<string> Granted = new HashSet<string>();
        public static bool Online, NotificationsEnabled, DenyPermissions;
        public static string Token;
        public static int SdkInt;
        internal static readonly List<string[]> Contacts = new List<string[]>();
        internal static readonly HashSet<string> Channels = new HashSet<string>();
        internal static readonly Queue<Action> Waiting = new Queue<Action>();
        internal static readonly Dictionary<string, PendingIntent> PendingIntents = new Dictionary<string, PendingIntent>();
        internal static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();
        internal static readonly List<LocationCallback> LocationCallbacks = new List<LocationCallback>();
        internal static Location LastLocation;
        internal static Notification LastNotification;
        internal static (Activity Activity, int RequestCode) Picker;
        internal static Type Launcher;
        internal static Activity Activity;
        internal static WebViewRenderer WebView;

        static Device() => Reset();

        // As new: Android 13, online, notifications on, no permission granted, no contacts, a new push token.
        public static void Reset()
        {
            lock (Shown)
                Shown.Clear();
            SdkInt = 33;
            Online = NotificationsEnabled = true;
            DenyPermissions = false;
            Token = NewToken();
            Granted.Clear();
            Contacts.Clear();
            Channels.Clear();
            Waiting.Clear();
            PendingIntents.Clear();
            Services.Clear();
            LocationCallbacks.Clear();
            LastLocation = null;
            LastNotification = null;
            Picker = default;
        }

        static string NewToken() => "token" + Guid.NewGuid().ToString("N");

        public static void Show(string line)
        {
            lock (Shown)
                Shown.Add(line);
            Console.WriteLine(line);
        }

        // Launches the app from its icon.
        public static void Launch(Type launcher)
        {
            Launcher = launcher;
            Launch(new Intent(null, launcher));
        }

        // Creates the activity, gives it its intent, then creates, starts and resumes it.
        internal static void Launch(Intent intent)
        {
            Activity = (Activity)Activator.CreateInstance(intent.Component);
            Activity.Intent = intent;
            Activity.OnCreate(null);
            Activity.OnStart();
            Activity.OnResume();
        }

        public static void Type(string line)
        {
            var words = line.Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "gps":
                    var at = rest.Split(' ').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                    LastLocation = new Location { Latitude = at[0], Longitude = at[1] };
                    foreach (var callback in LocationCallbacks.ToList())
                        callback.OnLocationResult(new LocationResult(LastLocation));
                    break;
                case "contact":
                    Contacts.Add(rest.Split('|'));
                    break;
                case "pick":
                    var (activity, requestCode) = Picker;
                    Picker = default;
                    activity?.OnActivityResult(requestCode, Result.Ok, new Intent().SetData(Uri.Parse(ContactsContract.Contacts.ContentUri + "/" + rest)));
                    break;
                case "ok":
                    if (Waiting.Count > 0)
                        Waiting.Dequeue()();
                    break;
                case "push":
                    var data = rest.Split('|').Select(pair => pair.Split('=', 2)).Where(pair => pair.Length == 2).ToDictionary(pair => pair[0], pair => pair[1]);
                    MessagingService().OnMessageReceived(new RemoteMessage(data));
                    break;
                case "tap":
                    LastNotification?.ContentIntent?.Send();
                    break;
                case "token":
                    Token = NewToken();
                    MessagingService().OnNewToken(Token);
                    break;
                case "link":
                    Launch(new Intent(Intent.ActionView, Uri.Parse(rest)) { Component = Launcher });
                    break;
                case "offline":
                case "online":
                    Online = words[0] == "online";
                    break;
                case "touch":
                    WebView.DispatchTouchEvent(new Views.MotionEvent());
                    break;
                default:
                    WebView.Load(line);
                    break;
            }
        }

        // The user's answer to a permission prompt. Background location does not exist before Android 10,
        // and from Android 11 on a request that mixes it with other permissions is ignored.
        public static bool Request(IEnumerable<string> permissions)
        {
            var background = Manifest.Permission.AccessBackgroundLocation;
            var ignored = SdkInt >= 30 && permissions.Contains(background) && permissions.Count() > 1;
            var all = true;
            foreach (var permission in permissions)
            {
                var granted = !DenyPermissions && !ignored && (SdkInt >= 29 || permission != background);
                if (granted)
                    Granted.Add(permission);
                all &= granted;
                Show("permission: " + permission + (granted ? " granted" : " denied"));
            }
            return all;
        }

        // The app's messaging service, created as Android does for each event.
        static FirebaseMessagingService MessagingService()
        {
            var type = Launcher.Assembly.GetTypes().First(t => t.IsSubclassOf(typeof(FirebaseMessagingService)));
            var service = (FirebaseMessagingService)Activator.CreateInstance(type);
            service.OnCreate();
            return service;
        }

        internal static void StartService(Intent intent)
        {
            if (!Services.TryGetValue(intent.Component, out var service))
            {
                Services[intent.Component] = service = (Service)Activator.CreateInstance(intent.Component);
                Show("service: started " + intent.Component.Name);
                service.OnCreate();
            }
            service.OnStartCommand(intent, 0, Services.Count);
        }

        internal static bool StopService(Intent intent)
        {
            if (!Services.Remove(intent.Component, out var service))
                return false;
            Show("service: stopped " + intent.Component.Name);
            service.OnDestroy();
            return true;
        }

        internal static void Notify(int id, Notification notification)
        {
            if (notification.SmallIcon == 0)
                throw new ArgumentException("Invalid notification (no valid small icon)");
            Show($"notification {id}: {notification.Title} | {notification.Text}");
            LastNotification = notification;
        }

        // The contacts typed with `contact`, the Nth of them with id N: its display name on its own URI,
        // its email and phone on the data URIs with the selection `contact_id = ?`.
        internal static ICursor Query(Uri uri, string[] projection, string[] selectionArgs)
        {
            var email = uri.ToString() == ContactsContract.CommonDataKinds.Email.ContentUri.ToString();
            var phone = uri.ToString() == ContactsContract.CommonDataKinds.Phone.ContentUri.ToString();
            var id = email || phone ? selectionArgs[0] : uri.LastPathSegment;
            var contact = int.TryParse(id, out var n) && n >= 1 && n <= Contacts.Count ? Contacts[n - 1] : null;
            var column = email || phone ? ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data1 : ContactsContract.Data.InterfaceConsts.DisplayName;
            var value = contact?.ElementAtOrDefault(email ? 1 : phone ? 2 : 0);
            return new Cursor(projection, string.IsNullOrEmpty(value) ? null : projection.Select(c => c == column ? value : null).ToArray());
        }

        sealed class Cursor : ICursor
        {
            readonly string[] columns, row;

            public Cursor(string[] columns, string[] row)
            {
                this.columns = columns;
                this.row = row;
            }

            public bool MoveToFirst() => row != null;

            public int GetColumnIndex(string columnName) => Array.IndexOf(columns, columnName);

            public string GetString(int columnIndex) => row[columnIndex];

            public void Close()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
