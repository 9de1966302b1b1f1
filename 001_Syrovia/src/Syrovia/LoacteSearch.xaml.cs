using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoacteSearch : ContentPage
    {
        public LoacteSearch(string uname, string regid, string mcategory, string sourtype)
        {
            InitializeComponent();
        }
    }
}
