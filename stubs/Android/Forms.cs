// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android), which is built on
// Mono.Android: it starts Forms, shows the app's pages on the device and renders their web views.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AndroidDevice = Android.Device;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;

        // An alert waits for the user's `ok`.
        static FormsAppCompatActivity()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(FormsAppCompatActivity), Page.AlertSignalName, (page, alert) =>
            {
                AndroidDevice.Show($"alert: {alert.Title} | {alert.Message} | {alert.Cancel}");
                AndroidDevice.Waiting.Enqueue(() => alert.SetResult(false));
            });
        }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            Show(application.MainPage);
            if (Intent.Action == Intent.ActionView && Intent.Data != null)
                application.SendOnAppLinkRequestReceived(new Uri(Intent.Data.ToString()));
        }

        // The page is now on the screen, and each web view on it gets its renderer.
        void Show(Page page)
        {
            AndroidDevice.Show("page: " + page.GetType().Name);
            page.IsPlatformEnabled = true;
            var renderer = Registrar.Registered.GetHandlerType(typeof(WebView)) ?? typeof(WebViewRenderer);
            foreach (var webView in page.Descendants().OfType<WebView>())
                ((WebViewRenderer)Activator.CreateInstance(renderer, this)).SetElement(webView);
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            application.SendStart();
        }
    }

    public class WebViewRenderer : global::Android.Views.View
    {
        WebView element;

        public WebViewRenderer(Context context) : base(context)
        {
        }

        internal void SetElement(WebView webView)
        {
            element = webView;
            AndroidDevice.WebView = this;
            webView.EvaluateJavaScriptRequested += script =>
            {
                AndroidDevice.Show("js: " + script);
                // Every script yields the text null here, whatever it would return in a real web
                // view.
                return Task.FromResult("null");
            };
            webView.GoBackRequested += (sender, e) => AndroidDevice.Show("webview: back");
            webView.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                    LoadSource();
            };
            LoadSource();
        }

        void LoadSource()
        {
            if (element.Source is UrlWebViewSource source)
                Load(source.Url);
        }

        // Loads a URL, from the web view's source or from the page, unless Navigating cancels it.
        internal void Load(string url)
        {
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
            ((IWebViewController)element).SendNavigating(navigating);
            if (!navigating.Cancel)
                AndroidDevice.Show("webview: load " + url);
        }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Runs the action at once on the calling thread; Xamarin.Forms posts it to the main
        /// thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

        /// <summary>
        /// Never starts a timer, so the callback never runs, unlike Xamarin.Forms.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
        }

        public void QuitApplication()
        {
        }

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
    }

    sealed class AndroidSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}

namespace Xamarin.Forms.Platform.Android.AppLinks
{
    public static class AndroidAppLinks
    {
        public static void Init(global::Android.App.Activity activity)
        {
        }
    }
}
