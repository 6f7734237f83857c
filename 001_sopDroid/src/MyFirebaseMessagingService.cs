using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using AndroidX.Core.App;
using Firebase.Messaging;
using SOP.Interfaces;
using static AndroidX.Core.App.NotificationCompat;
using static Xamarin.Forms.Application;

namespace sop.Droid
{
    /// <summary>
    /// Not exported, so only Firebase inside this app delivers messaging events to it.
    /// </summary>
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnCreate()
        {
            base.OnCreate();
            System.Console.WriteLine("FirebaseMessagingService is created");
        }

        // A token can be rotated at any time, so the stored device id is replaced and the device
        // is registered again with the current user, version and app id.
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            App._deviceId = token;
            IDeviceIdentifier.AddDevice(App._userId, App._deviceId, App._version, App._appId);
        }

        // Only the data payload is read; the notification payload part of the message is ignored
        // here.
        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);
            SendNotification(message.Data);
        }

        // Builds a notification from the data payload that opens MainActivity when tapped.
        private void SendNotification(IDictionary<string, string> data)
        {
            try
            {
                // ClearTop makes a tap reuse an existing MainActivity instead of stacking a new
                // one.
                var intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);

                string title = null, body = null;

                // Defaults are kept when the payload has no title or body key.
                title = "Harbor Light";
                body = "Notification Successfully Received";

                // Keys match "title" and "body" case-insensitively; every key, these included, is
                // copied as an extra so MainActivity can read values such as "url".
                foreach (string key in data.Keys)
                {
                    if (key.ToLower() == "title")
                    {
                        title = data[key];
                    }
                    else if (key.ToLower() == "body")
                    {
                        body = data[key];
                    }

                    intent.PutExtra(key, data[key]);
                }

                // Fixed request code 101, so the system keeps one pending intent; UpdateCurrent gives
                // it this notification's extras.
                var pendingIntent = PendingIntent.GetActivity(this, 101, intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);
                var notificationBuilder = new NotificationCompat.Builder(MainActivity.mainActivity, MainActivity.CHANNEL_ID)
                    .SetSmallIcon(2131165318)
                    .SetContentTitle(title)
                    .SetContentText(body)
                    .SetAutoCancel(true)
                    .SetContentIntent(pendingIntent);

                // Always id 0, so each new notification replaces the one before it.
                NotificationManagerCompat.From(this).Notify(0, notificationBuilder.Build());
            }
            catch(Exception e)
            {
                // Failures are recorded against the current device id and never rethrown, so a bad
                // message cannot crash the service.
                IExceptionHandler.RecordException(App._deviceId, e);
            }
        }
    }
}
