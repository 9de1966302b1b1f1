/*
 * Starts the Xamarin.Forms app by loading its XAML and showing a MainPage inside a NavigationPage;
 * the lifecycle handlers are empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // The NavigationPage wrapper gives MainPage a navigation stack and bar.
            MainPage = new NavigationPage(new MainPage("", "", "", "Food"))
            {

            };
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
