// Stand-in for Xamarin.Essentials' Android build (the package's netstandard build is a reference
// assembly only): the members that the app calls, with the package's signatures, reading the device
// in stubs/Android.
using System;
using System.Threading.Tasks;
using Android;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4,
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4,
    }

    public static class Platform
    {
        /// <summary>
        /// An empty body here; the Essentials version keeps the activity and follows its lifecycle.
        /// </summary>
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }
    }

    public static class Connectivity
    {
        /// <summary>
        /// Only Internet or None in this stub; the package can also report Local,
        /// ConstrainedInternet or Unknown.
        /// </summary>
        public static NetworkAccess NetworkAccess => Device.Online ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Device.Show("open: " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Device.Show("dial: " + number);
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class BasePlatformPermission : BasePermission
        {
            protected virtual string[] RequiredPermissions => new string[0];

            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(Device.Request(RequiredPermissions) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        // From Android 11 on, background location is granted only through the app's own later request.
        public class LocationAlways : BasePlatformPermission
        {
            protected override string[] RequiredPermissions => new[] { Manifest.Permission.AccessFineLocation, Manifest.Permission.AccessCoarseLocation };
        }

        public class ContactsRead : BasePlatformPermission
        {
            protected override string[] RequiredPermissions => new[] { Manifest.Permission.ReadContacts };
        }
    }
}
