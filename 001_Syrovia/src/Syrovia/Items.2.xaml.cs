using Xamarin.Forms;

namespace Syrovia
{
    public partial class Items : ContentPage
    {
        private sealed partial class ItemTemplate
        {
            internal Items root;
        }
    }
}
