using Android.Content;
using Android.Runtime;
using Android.Views;
using SOP.Interfaces;
using System;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(sop.Droid.MyWebViewRenderer))]

namespace sop.Droid
{
    /// <summary>
    /// Keeps touch events inside the web view so scrolling in the page is not taken by a scrolling
    /// parent.
    /// </summary>
    public class MyWebViewRenderer : WebViewRenderer
    {

        public MyWebViewRenderer(Context context) : base(context)
        {

        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            try
            {
                // Stops the parent from taking over gestures for the rest of this touch sequence.
                Parent.RequestDisallowInterceptTouchEvent(true);

                return base.DispatchTouchEvent(e);
            }
            catch (Exception ex)
            {
                // On error the event is reported as not handled.
                IExceptionHandler.RecordException(App._deviceId, ex);
            }

            return false;
        }
    }
}
