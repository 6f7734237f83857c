using Xamarin.Forms;

namespace sop.Views
{
    public partial class NoInternet : ContentPage
    {
        public NoInternet()
        {
            // Loads the page's XAML; elements declared there exist only after this call.
            InitializeComponent();
        }
    }
}
