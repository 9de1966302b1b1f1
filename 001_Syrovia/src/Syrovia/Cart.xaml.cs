using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Cart : ContentPage
    {
        public Cart(string uname, string regid, string address, string lat, string longt, string mcategory)
        {
            InitializeComponent();
        }
    }
}
