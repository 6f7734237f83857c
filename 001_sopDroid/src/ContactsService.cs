using Android.App;
using Android.Content;
using Android.Database;
using Android.Provider;
using Plugin.CurrentActivity;
using SOP.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using ApplicationContext = Android.App.Application;

[assembly: Dependency(typeof(sop.Droid.ContactsService))]

namespace sop.Droid
{
    /// <summary>
    /// Android side of the contacts service; the picked contact comes back through
    /// MainActivity.OnActivityResult.
    /// </summary>
    internal class ContactsService : IContactsService
    {
        /// <summary>
        /// Async void, so callers cannot await the permission prompt, and errors are not returned
        /// to them.
        /// </summary>
        public async override void DisplayContacts()
        {
            //invoke permission request
            var status = await Permissions.RequestAsync<Permissions.ContactsRead>();

            // When permission is denied nothing is shown and the caller is not told.
            if (status == PermissionStatus.Granted)
            {
                // Request code 1 must match the check in MainActivity.OnActivityResult, or the
                // picked contact is ignored.
                Intent intent = new Intent(Intent.ActionPick);
                intent.SetData(ContactsContract.Contacts.ContentUri);
                MainActivity.mainActivity.StartActivityForResult(intent, 1);
            }
        }

        /// <summary>
        /// Builds a view intent for the URL as video but does not start it.
        /// </summary>
        public override void PlayBackground(string url)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));

            intent.SetDataAndType(Android.Net.Uri.Parse(url), "video/*");
            intent.SetFlags(ActivityFlags.NewTask);
        }
    }
}
