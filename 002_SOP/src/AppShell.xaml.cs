/*
 * Code-behind for the app's Shell that only loads its XAML-defined layout.
 */
using sop.Views;
using Xamarin.Forms;

namespace sop
{
    public partial class AppShell : Xamarin.Forms.Shell
    {
        public AppShell()
        {
            InitializeComponent();
        }
    }
}
