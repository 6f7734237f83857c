/*
 * View model for the about page that only sets its title to sop.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace sop.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "sop";
        }
    }
}
