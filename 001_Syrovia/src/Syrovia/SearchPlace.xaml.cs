using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPlace : ContentPage
    {
        public SearchPlace(string address, string uname, string regid, string lat, string longt, string mcategory)
        {
            InitializeComponent();
        }
    }
}
