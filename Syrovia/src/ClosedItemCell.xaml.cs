/*
 * Defines a XAML-backed view for a closed item, plus a loader on the ClosedItem page that creates
 * a new instance of that view whenever its data template is loaded.
 */
using System.Collections.Concurrent;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosedItemCell : ContentView
    {
        public ClosedItemCell()
        {
            // Builds the child elements declared in the matching XAML; without this call the view
            // stays empty.
            InitializeComponent();
        }
    }

    public partial class ClosedItem : ContentPage
    {
        private sealed class ItemTemplateLoader
        {
            internal ClosedItem root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Creates a new cell on every call, so no two templated items share a view
                // instance.
                return new ClosedItemCell();
            }
        }
    }
}
