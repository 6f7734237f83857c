// Stand-in for Mono.Android, Android's own API as the app calls it: only the members that the app
// uses, each acting on the device in Device.cs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public string GetString(string key) => Values.TryGetValue(key, out var value) ? value : null;
    }

    public enum BuildVersionCodes
    {
        O = 26,
        Q = 29,
        R = 30,
        Tiramisu = 33,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Device.SdkInt;
        }
    }

    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    public interface IBinder
    {
    }

    public static class StrictMode
    {
        /// <summary>
        /// SetVmPolicy has an empty body in this stub, so no policy takes effect, whereas Android
        /// installs the given policy for the process.
        /// </summary>
        public static void SetVmPolicy(VmPolicy policy)
        {
        }

        public sealed class VmPolicy
        {
            public sealed class Builder
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        /// <summary>
        /// PackageName is a fixed value in this stub, while Android returns the installed app's own
        /// package name.
        /// </summary>
        public string PackageName => "com.sop.sop";

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        /// <summary>
        /// Any name other than the location service yields a new NotificationManager in this stub,
        /// whereas Android returns null for a service name it does not know.
        /// </summary>
        public object GetSystemService(string name) => name == LocationService ? new Locations.LocationManager() : new App.NotificationManager();

        public Permission CheckSelfPermission(string permission) => Device.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        public void StartActivity(Intent intent) => Device.Show("activity: " + intent.Action);

        public void StartForegroundService(Intent service) => Device.StartService(service);

        public virtual bool StopService(Intent name) => Device.StopService(name);
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPick = "android.intent.action.PICK";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; set; }
        public Net.Uri Data { get; set; }
        public Type Component { get; internal set; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            Extras ??= new Bundle();
            Extras.Values[name] = value;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// The type argument is ignored in this stub; Android records it as the intent's MIME type.
        /// </summary>
        public Intent SetDataAndType(Net.Uri data, string type) => SetData(data);

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags) => SetFlags(Flags | flags);
    }

    public class ContentResolver
    {
        /// <summary>
        /// Selection and sort order are ignored in this stub, unlike Android's resolver, which
        /// passes them on to the content provider.
        /// </summary>
        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => Device.Query(uri, projection, selectionArgs);
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public bool AutoVerify { get; set; }
        public string[] Categories { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : Context
    {
        /// <summary>
        /// Returns the device's current activity in this stub, whereas Android gives the
        /// application-wide context.
        /// </summary>
        public static Context Context => Device.Activity;
    }

    public class Activity : Context
    {
        public Intent Intent { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnStart()
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// The request code is ignored in this stub; Android hands it back with the permission
        /// result.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) => Device.Request(permissions);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Show("activity: " + intent.Action);
            Device.Picker = (this, requestCode);
        }
    }

    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2,
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }

    public abstract class Service : Context
    {
        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification) => Device.Notify(id, notification);
    }

    public class AlertDialog
    {
        string title, message;
        EventHandler<DialogClickEventArgs> positive;

        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        // Shows the dialog; the user's `ok` presses its positive button.
        public void Show()
        {
            Device.Show("dialog: " + title + " | " + message);
            Device.Waiting.Enqueue(() => positive?.Invoke(this, new DialogClickEventArgs(-1)));
        }

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.positive = handler;
                return this;
            }

            public AlertDialog Create() => dialog;
        }
    }

    public enum NotificationImportance
    {
        Default = 3,
        Max = 5,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// Name and importance are dropped in this stub; Android keeps both on the channel.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
        }

        public string Id { get; }
    }

    public class NotificationManager
    {
        public void CreateNotificationChannel(NotificationChannel channel) => Device.Channels.Add(channel.Id);
    }

    public class Notification : Java.Lang.Object
    {
        internal string Title, Text;
        internal int SmallIcon;
        internal PendingIntent ContentIntent;
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 67108864,
        UpdateCurrent = 134217728,
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        Intent intent;
        bool service;

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(false, requestCode, intent, flags);

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(true, requestCode, intent, flags);

        // The system keeps one pending intent for a request code and an intent (its extras aside): a
        // later request gets the kept one back, with the new extras only under UpdateCurrent.
        static PendingIntent Get(bool service, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var key = $"{service} {requestCode} {intent.Component} {intent.Action} {intent.Data}";
            if (!Device.PendingIntents.TryGetValue(key, out var pending))
            {
                Device.PendingIntents[key] = pending = new PendingIntent { service = service, intent = intent };
            }
            else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
            {
                pending.intent = intent;
            }
            return pending;
        }

        public void Send()
        {
            if (service)
                Device.StartService(intent);
            else
                Device.Launch(intent);
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        /// <summary>
        /// Takes everything after the last slash, so a trailing slash gives an empty string and a
        /// query stays attached, unlike Android, which returns the last non-empty path segment.
        /// </summary>
        public string LastPathSegment => text.Substring(text.LastIndexOf('/') + 1);

        public override string ToString() => text;
    }
}

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class Contacts
        {
            public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/contacts");
        }

        public static class Data
        {
            public static class InterfaceConsts
            {
                public const string DisplayName = "display_name";
            }
        }

        public static class CommonDataKinds
        {
            public static class Email
            {
                public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/data/emails");

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string Data1 = "data1";
                }
            }

            public static class Phone
            {
                public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/data/phones");

                public static class InterfaceConsts
                {
                    public const string ContactId = "contact_id";
                    public const string Data1 = "data1";
                }
            }
        }
    }

    public static class Settings
    {
        public const string ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";
        public const string ExtraAppPackage = "android.provider.extra.APP_PACKAGE";
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class LocationManager
    {
        public const string GpsProvider = "gps";

        /// <summary>
        /// In this stub only the provider name decides whether a provider is enabled, with no
        /// device setting read, unlike Android.
        /// </summary>
        public bool IsProviderEnabled(string provider) => provider == GpsProvider;

        public Location GetLastKnownLocation(string provider) => Device.LastLocation;
    }
}

namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
        }

        public IViewParent Parent { get; } = new Layout();

        public virtual bool DispatchTouchEvent(MotionEvent e) => true;

        // The layout that holds the web view, which otherwise takes a scrolling touch for itself.
        sealed class Layout : IViewParent
        {
            public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
            {
                if (disallowIntercept)
                    Device.Show("webview: parent may not intercept");
            }
        }
    }
}

namespace Android.Webkit
{
    public class WebView : Views.View
    {
        public WebView(Context context) : base(context)
        {
        }
    }
}

namespace Android.Media
{
    // The device plays no sound: the player takes the calls and does nothing.
    public class MediaPlayer : Java.Lang.Object
    {
        public void Start()
        {
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }

        public void PrepareAsync()
        {
        }

        public void Release()
        {
        }
    }
}
