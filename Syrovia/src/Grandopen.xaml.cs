/*
 * Hides the navigation bar, waits three seconds, then pushes a CurrentLoc page onto the navigation
 * stack.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Grandopen : ContentPage
    {
        public Grandopen()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Not awaited, so the constructor returns before the delay ends.
            nav();
        }

        public async void nav()
        {
            await Task.Delay(3000);
            await Navigation.PushAsync(new CurrentLoc());
        }
    }
}
