using Xamarin.Forms;

namespace Syrovia
{
    public partial class Items : ContentPage
    {
    }
}
