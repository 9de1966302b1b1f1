/*
 * Keeps a page's values in string properties. The constructor fills four of them from its
 * arguments and then builds the XAML layout; the rest stay null unless set from outside.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace Syrovia

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Help : ContentPage
    {
        public string UserIDH { get; set; }
        public string regidh { get; set; }
        public string addressh1 { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }
        public string mcategoryh { get; set; }
        public string locationh { get; set; }
        public string userphoneh { get; set; }
        public string ordnoh { get; set; }

        public Help(string uname,string lat,string longt, string mcategory)
        {
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            // Runs after the four assignments, so those values are already set while the layout
            // loads.
            InitializeComponent();
        }
    }
}
