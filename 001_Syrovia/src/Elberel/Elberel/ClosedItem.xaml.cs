using System.Collections.Concurrent;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosedItem : ContentPage
    {
    }
}
