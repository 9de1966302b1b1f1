/*
 * A Xamarin.Forms page built from compiled XAML that holds a settable transaction id.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Payment : ContentPage
    {
        public string transactionIdN { get; set; }

        public Payment()
        {
            // Builds the XAML-declared controls, which don't exist until this runs.
            InitializeComponent();
        }

        public void payment(double amount, string notes, string orderid)
        {
        }
    }
}
