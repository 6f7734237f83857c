/*
 * Base for a platform location service whose position reports go to the app itself when no
 * JavaScript callback name is set. Otherwise they go to that callback in the main page's web view.
 */
using System.Globalization;

namespace SOP.Interfaces
{
    public abstract class ILocationService
    {
        public static string JSCallback;
        public abstract void Initialize(int userId);
        public abstract void Start();
        public abstract void Stop();
        public abstract void GetCurrentLocation();
        public void SetCurrentLocation(double latitude, double longitude)
        {
            if (string.IsNullOrEmpty(JSCallback))
            {
                sop.App.SetCurrentLocation(latitude, longitude);
                return;
            }
            // Invariant culture keeps a decimal point, giving callback(51.5,-0.12); so a
            // comma-decimal locale cannot split the numbers into extra arguments.
            var url = JSCallback + "(" + latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture) + ");";
            sop.App._mainpage.InvokeJavaScriptFunction(url);
        }
    }
}
