/*
 * Hosts the app's web view and turns custom URL schemes that the page navigates to into native
 * actions. The constructor gets the platform services through DependencyService, publishes the web
 * view in App._webview, reopens App._startUrl when one is set and pads the page below the status
 * bar. WebView_Navigating cancels recognized schemes (tracking, contacts, user id, location,
 * phone, SMS, mail, sop:) and dispatches them to services or the system launcher. The services
 * answer through InvokeJavaScriptFunction, using callback names that IsFunctionName has checked.
 * Any other navigation clears App._startUrl unless it is a media: link.
 */
using sop.ViewModels;
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using SOP.Interfaces;
using Xamarin.Essentials;

namespace sop.Views
{
    public partial class AboutPage : ContentPage
    {
        private IMediaService mediaService;
        private ILocationService locationService;
        private IContactsService contactService;
        private IDeviceIdentifier deviceService;
        public AboutPage()
        {
            InitializeComponent();            
            webView.Navigating += WebView_Navigating;
            locationService = DependencyService.Get<ILocationService>();
            contactService = DependencyService.Get<IContactsService>();
            mediaService = DependencyService.Get<IMediaService>();
            deviceService = DependencyService.Get<IDeviceIdentifier>();
            App._webview = webView;
            if (App._startUrl != null)
                webView.Source = App._startUrl;
            Padding = deviceService.GetStatusBarPadding();
        }

        public void SetURL(string url)
        {
            // Decoding first turns an encoded address such as https%3A%2F%2Fx.example into an
            // absolute URI, and a relative or malformed result makes the Uri constructor throw.
            url = System.Web.HttpUtility.UrlDecode(url);
            webView.Source = new Uri(url);
        }

        public void SetURL(Uri uri)
        {
            webView.Source = uri;
        }
        /// <summary>
        /// Accepts dotted names such as app.onPick in which every segment is nonempty, does not
        /// start with a digit and holds only letters, digits, _ or $, so a name taken from the URL
        /// is only ever a plain identifier before the call's parentheses.
        /// </summary>
        private static bool IsFunctionName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (var part in name.Split('.'))
            {
                if (part.Length == 0 || char.IsDigit(part[0]))
                {
                    return false;
                }
                foreach (var c in part)
                {
                    if (!(char.IsLetterOrDigit(c) || c == '_' || c == '$'))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Evaluation errors are reported with the device id rather than thrown, and because the
        /// method is async void, callers cannot await the script's completion.
        /// </summary>
        public async void InvokeJavaScriptFunction(string jsFunction)
        {
            try
            {
                await webView.EvaluateJavaScriptAsync(jsFunction);
            }

            catch (Exception e)
            {
                IExceptionHandler.RecordException(App._deviceId, e);
            }
        }

        private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // Matching uses the lower-cased URL, while arr and the values passed on keep their
            // original case.
            var check = e.Url.ToLower();
            // Without internet the page is replaced by NoInternet, but the URL is still handled
            // below.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                Application.Current.MainPage = new NoInternet();

            }
            var arr = e.Url.Split(':');
            try
            {
                // Branches using IndexOf == 0 need the scheme at the start, while those using
                // Contains match anywhere, so a later link with tel: inside its query still hits
                // the tel branch.
                if (check.IndexOf("starttracking:") == 0)
                {
                    e.Cancel = true;
                    // With no user id yet the navigation stays cancelled and tracking is not
                    // started.
                    if (App._userId > 0)
                    {
                        locationService.Initialize(App._userId);
                        locationService.Start();
                        return;
                    }
                }
                else if (check.Contains("stoptracking:"))
                {
                    e.Cancel = true;
                    locationService.Stop();
                    return;
                }
                else if (check.Contains("selectcontact:"))
                {
                    e.Cancel = true;
                    // The callback changes only for a single valid name such as
                    // selectcontact:onPick, and otherwise the previous or default name stays.
                    if (arr.Length == 2 && IsFunctionName(arr[1]))
                    {
                        IContactsService.JSCallback = arr[1];
                    }
                    contactService.DisplayContacts();
                    return;
                }

                else if (check.IndexOf("userid:") == 0)
                {
                    e.Cancel = true;
                    if (arr.Length == 2)
                    {
                        // Convert.ToInt32 throws on text such as userid:abc, which the catch below
                        // reports.
                        App._userId = Convert.ToInt32(arr[1]);
                        IDeviceIdentifier.AddDevice(App._userId, App._deviceId, App._version, App._appId);
                        return;
                    }
                }
                else if (check.IndexOf("getlocation:") == 0)
                {
                    e.Cancel = true;
                    if (arr.Length == 2 && IsFunctionName(arr[1]))
                    {
                        ILocationService.JSCallback = arr[1];
                    }
                    locationService.GetCurrentLocation();
                    return;
                }
                
                else if (check.Contains("tel:"))
                {
                    e.Cancel = true;
                    arr = e.Url.Split(':');
                    // The number is the text after the last colon, so tel:555 gives 555 and tel:
                    // gives an empty string.
                    var call = arr[arr.Length - 1];
                    if (call == string.Empty)
                    {
                        await DisplayAlert("City Walk", "You do not have phone number registered", "OK");
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            webView.GoBack();
                        }
                        return;
                    }
                    else
                    {
                        PhoneDialer.Open(call);
                        return;
                    }
                }

                else if (check.Contains("sms:"))
                {
                    e.Cancel = true;
                    if (arr.Length >= 2)
                    {
                        string url;
                        // For sms:123:Hello:there the number is 123 and the message rejoins the
                        // rest as Hello:there before escaping, and with no message Hi There is
                        // sent.
                        var number = System.Web.HttpUtility.UrlDecode(arr[1]);
                        var message = "Hi There";
                        if (arr.Length >= 3)
                        {
                            message = Uri.EscapeDataString(System.Web.HttpUtility.UrlDecode(string.Join(":", arr, 2, arr.Length - 2)));
                        }
                        // App id 1 builds sms:123?body=Hi and any other id builds sms:123&body=Hi.
                        if (App._appId == 1)
                        {
                            url = "sms:" + number + "?body=" + message;

                        }
                        else
                        {
                            url = "sms:" + number + "&body=" + message;
                        }
                        await Launcher.OpenAsync(new Uri(url));
                        return;
                    }
                }

                else if (check.Contains("mailto"))
                {
                    e.Cancel = true;
                    await Launcher.OpenAsync(new Uri(e.Url));
                    return;

                }
                else if (check.IndexOf("sop:") == 0)
                {
                    e.Cancel = true;
                    var url = e.Url.Substring(4);
                    if (url != string.Empty)
                    {
                        e.Cancel = true;
                        await Launcher.OpenAsync(new Uri(url));
                        return;
                    }
                }
                //default code to reset first the last page while re-launching the app after a true crash
                else if (!check.Contains("media:"))
                {
                    App._startUrl = null;
                }
            }
            catch (Exception ex)
            {
                // Errors such as a bad Uri or a launcher failure are reported here, since the
                // async void handler's caller cannot catch them.
                IExceptionHandler.RecordException(App._deviceId, ex);
            }
        }
    }
}
