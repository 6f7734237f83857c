using Android.Content;
using Android.Provider;
using SOP.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(sop.Droid.DeviceIdentifier))]

namespace sop.Droid
{
    /// <summary>
    /// Android implementation of the device identifier service.
    /// </summary>
    public class DeviceIdentifier : IDeviceIdentifier
    {
        /// <summary>
        /// Returns zero padding on every side, so shared layouts add no status bar inset here.
        /// </summary>
        public override Xamarin.Forms.Thickness GetStatusBarPadding()
        {
            return new Xamarin.Forms.Thickness(0, 0, 0, 0);
        }
    }
}
