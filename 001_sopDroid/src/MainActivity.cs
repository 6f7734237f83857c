using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Location;
using Java.Lang;
using Android.OS;
using Firebase;
using Android.Locations;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Android.Provider;
using Android.Runtime;
using Plugin.CurrentActivity;
using Android.Webkit;
using Android.Database;
using SOP.Interfaces;
using static sop.Droid.MainActivity;
using Firebase.Messaging;
using static Android.Provider.ContactsContract.Contacts;
using Android.Media;
using Xamarin.Essentials;

namespace sop.Droid
{
    /// <summary>
    /// Launcher activity; screen size and orientation changes are handled without recreating it.
    /// </summary>
    [Activity(Label = "HarborLight", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, MainLauncher = true)]
    [IntentFilter(new string[] { Android.Content.Intent.ActionView },
        DataScheme = "https",
        DataHost = "harborlight.example",
        AutoVerify = true,
        Categories = new[]
        {
            Android.Content.Intent.CategoryDefault,
            Android.Content.Intent.CategoryBrowsable
        })]
    [IntentFilter(new string[] { Android.Content.Intent.ActionView },
        DataScheme = "http",
        DataHost = "harborlight.example",
        AutoVerify = true,
        Categories = new[]
        {
            Android.Content.Intent.CategoryDefault,
            Android.Content.Intent.CategoryBrowsable
        })]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public static MainActivity Current { get; private set; }
        public WebView _webView;
        // Static handle set in OnCreate and used by services and helpers; it is null until the
        // activity has been created.
        public static MainActivity mainActivity;

        // The callback argument is ignored; results arrive only through OnActivityResult.
        public void StartActivity(Intent intent, int requestCode, Action<int, Result, Intent> resultCallback)
        {
            StartActivityForResult(intent, requestCode);
        }

        protected FusedLocationProviderClient _locClient;
        protected FusedLocationProviderCallback _locCallback;
        protected Android.Gms.Location.LocationRequest _locRequest;

        protected LocationManager _locManager;
        protected Intent _locIntent;
        protected Intent _mediaIntent;

        // Explains that "Allow all the time" is needed, then asks for background, fine and coarse
        // location with request code 1001; from Android 11 on, background location is asked for
        // alone, once fine location is granted.
        private void ShowLocationPermissionPopup()
        {
            // Create and show the popup dialog
            var message = "Please set the location permissions to 'Allow all the time' for this feature to work correctly.";

            var title = "Location Permissions";

            var builder = new Android.App.AlertDialog.Builder(this);
            builder.SetTitle(title);
            builder.SetMessage(message);
            builder.SetPositiveButton("OK", (sender, args) =>
            {
                // Handle OK button click
                var permissions = new string[] { Android.Manifest.Permission.AccessBackgroundLocation, Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation };
                if (Build.VERSION.SdkInt >= BuildVersionCodes.R)
                    permissions = CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted ? new string[] { Android.Manifest.Permission.AccessBackgroundLocation } : new string[] { Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation };
                RequestPermissions(permissions, 1001);
            });

            AlertDialog dialog = builder.Create();
            // Cannot be dismissed by tapping outside, so the user must press OK.
            dialog.SetCanceledOnTouchOutside(false);
            dialog.Show();
        }

        // Returns false without starting anything when background location is not granted, so
        // callers must try again after the user grants it.
        public async Task<bool> RequestLocationUpdates(int userId)
        {
            if (!CheckBackgroundLocationPermissions())
            {
                ShowLocationPermissionPopup();
                return false;
            }

            _locClient = LocationServices.GetFusedLocationProviderClient(this);
            _locRequest = Android.Gms.Location.LocationRequest.Create();
            // Asks for updates every 5 seconds and accepts them as often as every 2 seconds.
            _locRequest.SetInterval(5000);
            _locRequest.SetFastestInterval(2000);
            _locRequest.SetPriority(Android.Gms.Location.LocationRequest.PriorityHighAccuracy);

            _locCallback = new FusedLocationProviderCallback(this);

            // Uses the static mainActivity as the context, so it must already be set.
            _locIntent = new Intent(mainActivity, typeof(ForegroundService));
            // The user id must be set before updates begin, or early results are sent for user 0.
            _locCallback._userId = userId;


            // The foreground service starts before updates are requested so tracking keeps running
            // when the app goes to the background.
            StartForegroundService(_locIntent);

            // Callbacks run on the main looper.
            await _locClient.RequestLocationUpdatesAsync(_locRequest, _locCallback, Looper.MainLooper);

            return true;
       }

        public void StartMediaIntent()
        {
        }

        public void StopMediaIntent()
        {
            if  (_mediaIntent != null)
                StopService(_mediaIntent);
        }

        // Assumes RequestLocationUpdates succeeded earlier; before that the intent and client are
        // null.
        public async void RemoveLocationUpdates()
        {
            StopService(_locIntent);

            await _locClient.RemoveLocationUpdatesAsync(_locCallback);
        }

        // Returns false with both coordinates 0 when GPS is off, permission is missing or there is
        // no last fix.
        public bool GetCurrentLocation(out double latitude, out double longitude)
        {
            latitude = 0;
            longitude = 0;

            LocationManager locationManager = (LocationManager)GetSystemService(Android.Content.Context.LocationService);

            // Check if the provider is enabled before attempting to retrieve the location
            if (locationManager.IsProviderEnabled(LocationManager.GpsProvider))
            {
                string fineLocationPermission = Android.Manifest.Permission.AccessFineLocation;

                if (CheckSelfPermission(fineLocationPermission) != Android.Content.PM.Permission.Granted)
                {
                    // The permission request is asynchronous, so the check right after it still
                    // fails on the first call.
                    RequestPermissions(new string[] { fineLocationPermission }, 0);
                }

                if (CheckSelfPermission(fineLocationPermission) == Android.Content.PM.Permission.Granted)
                {
                    // Retrieve the last known location
                    string locationProvider = LocationManager.GpsProvider;
                    // Uses only the cached GPS fix, which can be old; no new fix is requested.
                    global::Android.Locations.Location lastKnownLocation = locationManager.GetLastKnownLocation(locationProvider);

                    if (lastKnownLocation != null)
                    {
                        latitude = lastKnownLocation.Latitude;
                        longitude = lastKnownLocation.Longitude;

                        return true;
                    }
                }
            }


            // Provide a fallback location if the provider is not enabled or location permissions are not granted

            return false;

        }

        // Channel id shared with the Firebase messaging service for push notifications.
        internal static readonly string CHANNEL_ID = "SOP_CHANNEL";
        internal static readonly int NOTIFICATION_ID = 100;


        // Firebase is initialized before base.OnCreate so Firebase services can be used during
        // startup.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            App._appId = 1;

            FirebaseApp.InitializeApp(this);
            base.OnCreate(savedInstanceState);

            // NotificationChannel exists only from Android O on; this runs on every version
            // without a check.
            NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "FCM Notifications", NotificationImportance.Default);

            NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(channel);

            // When notifications are off, the system notification settings for this app are
            // opened.
            if (!NotificationManagerCompat.From(this).AreNotificationsEnabled())
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionAppNotificationSettings);
                intent.PutExtra(Android.Provider.Settings.ExtraAppPackage, PackageName);
                StartActivity(intent);
            }


            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            // Set before Forms loads the app so shared code that uses mainActivity finds it.
            mainActivity = this;
            // Replaces the VM policy with an empty one, which turns off any StrictMode VM checks.
            global::Android.OS.StrictMode.SetVmPolicy(new global::Android.OS.StrictMode.VmPolicy.Builder().Build());
            global::Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            global::Xamarin.Forms.Platform.Android.AppLinks.AndroidAppLinks.Init(this);
            LoadApplication(new App());


            global::Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(global::Xamarin.Forms.Application.Current.On<global::Xamarin.Forms.PlatformConfiguration.Android>(), global::Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            // Extras come from a tapped push notification; a "url" extra opens that page in the
            // main page.
            var data = Intent.Extras;
            if (data != null)
            {
                var url = data.GetString("url");
                // Only http or https URLs on the app host are accepted, so a payload cannot send
                // the main page elsewhere.
                if (!string.IsNullOrEmpty(url) && IsAppUrl(url))
                {
                    App._mainpage.SetURL(url);
                }
            }

        }

        private static bool IsAppUrl(string url)
        {
            // Relative or malformed strings are rejected.
            if (!global::System.Uri.TryCreate(url, global::System.UriKind.Absolute, out global::System.Uri uri))
            {
                return false;
            }

            // Scheme match is exact; host match ignores case.
            return (uri.Scheme == global::System.Uri.UriSchemeHttps || uri.Scheme == global::System.Uri.UriSchemeHttp)
                && string.Equals(uri.Host, "harborlight.example", global::System.StringComparison.OrdinalIgnoreCase);
        }

        // Returns null when the token cannot be fetched, and the exception is dropped.
        public async Task<string> GetFirebaseTokenAsync()
        {
            try
            {
                var token = await Firebase.Messaging.FirebaseMessaging.Instance.GetToken();

                return token?.ToString();
            }
            catch(System.Exception)
            {
                return null;
            }
        }

        // Refreshes the device id on each resume; a failed fetch keeps the one before.
        protected async override void OnResume()
        {
            base.OnResume();
            App._deviceId = await GetFirebaseTokenAsync() ?? App._deviceId;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        // Reads the name and the first email and phone of the picked contact and sends them to the
        // contacts API; each field stays null if not found.
        private void SetContactInfo(global::Android.Net.Uri contactUri)
        {
            string contactName = null;
            string contactEmail = null;
            string contactPhone = null;

            // Query the contacts for the name
            string[] projectionName = { ContactsContract.Data.InterfaceConsts.DisplayName };
            var nameCursor = ContentResolver.Query(contactUri, projectionName, null, null, null);

            if (nameCursor != null && nameCursor.MoveToFirst())
            {
                int columnIndex = nameCursor.GetColumnIndex(ContactsContract.Data.InterfaceConsts.DisplayName);
                if (columnIndex != -1)
                {
                    contactName = nameCursor.GetString(columnIndex);
                }
            }
            nameCursor?.Close();

            // Query the contacts for the email
            string[] projectionEmail = { ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data1 };
            // Filters by the contact's last URI segment, used as its id.
            var emailCursor = ContentResolver.Query(ContactsContract.CommonDataKinds.Email.ContentUri, projectionEmail, ContactsContract.CommonDataKinds.Email.InterfaceConsts.ContactId + " = ?", new[] { contactUri.LastPathSegment }, null);

            if (emailCursor != null && emailCursor.MoveToFirst())
            {
                int columnIndex = emailCursor.GetColumnIndex(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Data1);
                if (columnIndex != -1)
                {
                    contactEmail = emailCursor.GetString(columnIndex);
                }
            }
            emailCursor?.Close();

            // Query the contacts for the phone
            string[] projectionPhone = { ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data1 };
            string selectionPhone = ContactsContract.CommonDataKinds.Phone.InterfaceConsts.ContactId + " = ?";
            string[] selectionArgsPhone = { contactUri.LastPathSegment };
            using (ICursor phoneCursor = ContentResolver.Query(ContactsContract.CommonDataKinds.Phone.ContentUri, projectionPhone, selectionPhone, selectionArgsPhone, null))
            {
                if (phoneCursor != null && phoneCursor.MoveToFirst())
                {
                    int columnIndex = phoneCursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Data1);
                    if (columnIndex != -1)
                    {
                        contactPhone = phoneCursor.GetString(columnIndex);
                    }
                    phoneCursor.Close();
                }
            }

            // Sent even when every field is null.
            IContactsService.AddContactAPI(contactName, contactEmail, contactPhone);
        }

        // The base call lets Xamarin.Essentials and Forms handle their own results first.
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Request code 1 belongs to the contact picker started by ContactsService.
            if (requestCode == 1 && resultCode == Result.Ok)
            {
                // Handle the selected contact
                SetContactInfo(data.Data);


            }
        }

        // Fine, coarse and background location must all be granted; below API 29 background
        // location does not exist, so fine and coarse are enough.
        private bool CheckBackgroundLocationPermissions()
        {
            // Check if both background and foreground location permissions are granted
            if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted &&
                ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted &&
                (Build.VERSION.SdkInt < BuildVersionCodes.Q ||
                ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.AccessBackgroundLocation) == Android.Content.PM.Permission.Granted))
            {
                return true;
            }

            return false;
        }
    }
}
