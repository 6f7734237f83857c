/*
 * Sets up the app: one shared HttpClient, the MockDataStore service and a single AboutPage kept in
 * a static field. Static fields hold app-wide state for other code. SetCurrentLocation sends
 * coordinates for _userId, and app links are passed to the stored page, so the constructor must
 * run first.
 */
using SOP.Interfaces;
using sop.Services;
using sop.Views;
using System;
using System.Globalization;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace sop
{
    public partial class App : Application
    {
        public static readonly string _version = "5.5";
        public static string _deviceId;
        public static int _appId;
        public static int _userId;
        public static AboutPage _mainpage;
        public static WebView _webview;
        public static WebViewSource _startUrl = null;
        public static HttpClient _client;
        public App()
        {
            InitializeComponent();
            _client = new HttpClient();
            DependencyService.Register<MockDataStore>();

            _mainpage = new AboutPage();
            MainPage = _mainpage;
        }       

        public static void SetCurrentLocation(double latitude, double longitude)
        {
            // Invariant culture keeps the decimal point a period, so 52.5 stays "52.5" rather than
            // "52,5" under a comma locale.
            var url = "https://citywalk.example/AjaxFunctions?action=setcurrentlocation&userid=" + _userId + "&lat=" + latitude.ToString(CultureInfo.InvariantCulture) + "&lng=" + longitude.ToString(CultureInfo.InvariantCulture);
            // The request is not awaited, so the method returns at once and the response is
            // discarded.
            _client.GetStringAsync(url);

        }

        protected override async void OnStart()
        {
            // The permission result is not checked here.
            await Permissions.RequestAsync<Permissions.LocationAlways>();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            // Null or relative URIs are ignored.
            if (uri != null && uri.IsAbsoluteUri) 
            {
                IExceptionHandler.RecordException("tester", uri.AbsolutePath);
                base.OnAppLinkRequestReceived(uri);
                _mainpage.SetURL(uri);
            }
        }
    }
}
