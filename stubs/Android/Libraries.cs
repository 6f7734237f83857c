// Stand-ins for the Android libraries that the app calls: AndroidX, Google Play services location,
// Firebase messaging, Plugin.CurrentActivity and the support library's media session. Called members
// only, acting on the device in Device.cs.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Media.Session;

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Style
        {
        }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.SmallIcon = icon;
                return this;
            }

            /// <summary>
            /// These four setters ignore their argument in this stub, while the AndroidX builder
            /// records ongoing, auto-cancel, the action and the style on the notification.
            /// </summary>
            public Builder SetOngoing(bool ongoing) => this;

            public Builder SetAutoCancel(bool autoCancel) => this;

            public Builder AddAction(int icon, string title, PendingIntent intent) => this;

            public Builder SetStyle(Style style) => this;

            public Notification Build() => notification;
        }
    }

    public sealed class NotificationManagerCompat
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => Device.NotificationsEnabled;

        public void Notify(int id, Notification notification) => Device.Notify(id, notification);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}

namespace AndroidX.Media.App
{
    public static class NotificationCompat
    {
        public class MediaStyle : Core.App.NotificationCompat.Style
        {
            public MediaStyle SetMediaSession(MediaSessionCompat.Token token) => this;

            public MediaStyle SetShowActionsInCompactView(params int[] actions) => this;
        }
    }
}

namespace Android.Support.V4.Media.Session
{
    public class MediaSessionCompat
    {
        public MediaSessionCompat(Context context, string tag)
        {
        }

        public bool Active { get; set; }
        public Token SessionToken { get; } = new Token();

        /// <summary>
        /// The callback is dropped here, so OnPlay, OnPause and OnStop never run, unlike the
        /// support library, which passes media buttons to it.
        /// </summary>
        public void SetCallback(Callback callback)
        {
        }

        public void Release()
        {
        }

        public sealed class Token
        {
        }

        public abstract class Callback
        {
            public virtual void OnPlay()
            {
            }

            public virtual void OnPause()
            {
            }

            public virtual void OnStop()
            {
            }
        }
    }
}

namespace Android.Gms.Location
{
    public class LocationCallback : Java.Lang.Object
    {
        public virtual void OnLocationAvailability(LocationAvailability locationAvailability)
        {
        }

        public virtual void OnLocationResult(LocationResult result)
        {
        }
    }

    public sealed class LocationAvailability : Java.Lang.Object
    {
    }

    public sealed class LocationResult : Java.Lang.Object
    {
        internal LocationResult(global::Android.Locations.Location location)
        {
            Locations = new[] { location };
        }

        public IList<global::Android.Locations.Location> Locations { get; }
    }

    public sealed class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;

        public static LocationRequest Create() => new LocationRequest();

        /// <summary>
        /// Interval, fastest interval and priority are ignored in this stub; fixes arrive only when
        /// typed.
        /// </summary>
        public LocationRequest SetInterval(long millis) => this;

        public LocationRequest SetFastestInterval(long millis) => this;

        public LocationRequest SetPriority(int priority) => this;
    }

    public static class LocationServices
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Activity activity) => new FusedLocationProviderClient();
    }

    // Every fix typed with `gps` goes to each callback registered here.
    public sealed class FusedLocationProviderClient : Java.Lang.Object
    {
        public Task RequestLocationUpdatesAsync(LocationRequest request, LocationCallback callback, Looper looper)
        {
            Device.LocationCallbacks.Add(callback);
            Device.Show("location: updates on");
            return Task.CompletedTask;
        }

        public Task RemoveLocationUpdatesAsync(LocationCallback callback)
        {
            Device.LocationCallbacks.Remove(callback);
            Device.Show("location: updates off");
            return Task.CompletedTask;
        }
    }
}

namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        public static FirebaseApp InitializeApp(Context context) => new FirebaseApp();
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public Task<string> GetToken() => Task.FromResult(Device.Token);
    }

    public class FirebaseMessagingService : Service
    {
        public override IBinder OnBind(Intent intent) => null;

        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        internal RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
    }
}

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static CurrentActivity Current { get; } = new CurrentActivity();
    }

    public sealed class CurrentActivity
    {
        public Activity Activity { get; private set; }

        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}
