/*
 * Builds the item template for category entries: each item becomes a pink rounded tile that wraps
 * a tappable vertical stack. The stack shows the bound cat1 text as HTML, plus two hidden labels
 * holding the item's sta1 and regid1 values. Each tap on the stack goes to subimgcat_Clicked,
 * which receives that stack as sender, so the hidden labels and the stack's AutomationId travel
 * with it as per-item data.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using CarouselView.FormsPlugin.Abstractions;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms.Shapes;
using Plugin.DeviceInfo;
using Xamarin.CommunityToolkit.UI.Views;

namespace Syrovia
{
    public partial class ItemsNew : ContentPage
    {

        public ItemsNew()
        {
            // Loads the page's XAML-defined layout; named elements from the XAML are not available
            // before this call.
            InitializeComponent();
        }

        private DataTemplate CreateCategoryItemTemplate()
        {
            // The factory runs once per rendered item, so every item gets its own views and its
            // own tap recognizer rather than sharing instances.
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                var tile = new Frame
                {
                    BackgroundColor = Color.FromHex("#FFB1C0"),
                    BorderColor = Color.Silver,
                    CornerRadius = 20f,
                    Margin = new Thickness(3, 0, 3, 0),
                    Padding = new Thickness(5)
                };

                var imgbut = new StackLayout
                {
                    StyleId = "imgbut",
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.Center
                };
                // AutomationId mirrors the cat1 value, so the stack itself carries the item's
                // category text.
                imgbut.SetBinding(Element.AutomationIdProperty, "cat1");

                var tap = new TapGestureRecognizer();
                // The handler is attached to the stack, not the tile, so taps on the tile's
                // padding outside the 30-unit-high stack do not raise it.
                tap.Tapped += subimgcat_Clicked;
                imgbut.GestureRecognizers.Add(tap);

                var subcat = new Label
                {
                    StyleId = "subcat",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextType = TextType.Html,
                    WidthRequest = 150,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center
                };
                subcat.SetBinding(Label.TextProperty, "cat1");
                imgbut.Children.Add(subcat);

                var reststa = new Label
                {
                    StyleId = "reststa",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextType = TextType.Html,
                    WidthRequest = 150,
                    IsVisible = false
                };
                // sta1 is bound to an invisible label, so it is never shown but stays reachable
                // through the tapped stack's children.
                reststa.SetBinding(Label.TextProperty, "sta1");
                imgbut.Children.Add(reststa);

                var regidLabel = new Label
                {
                    StyleId = "regid",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextType = TextType.Html,
                    IsVisible = false
                };
                // The same pattern holds for regid1: it is invisible and kept as a child of the
                // tapped stack.
                regidLabel.SetBinding(Label.TextProperty, "regid1");
                imgbut.Children.Add(regidLabel);

                tile.Content = imgbut;
                container.Children.Add(tile);
                // The outer StackLayout is what the list lays out; the Frame's side margins of 3
                // keep neighbouring tiles apart.
                return container;
            });
        }
    }
}
