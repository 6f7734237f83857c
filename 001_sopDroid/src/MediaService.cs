using System;
using Android.Content;
using Android.Media;
using Uri = Android.Net.Uri;

[assembly: Xamarin.Forms.Dependency(typeof(sop.Droid.MediaService))]

namespace sop.Droid
{
    /// <summary>
    /// Starting and stopping are passed on to MainActivity, whose start method does nothing.
    /// </summary>
    public class MediaService:SOP.Interfaces.IMediaService
    {
        public void Start()
        {
            MainActivity.mainActivity.StartMediaIntent();
        }



        public void Stop()
        {
            MainActivity.mainActivity.StopMediaIntent();
        }

        
    }
}
