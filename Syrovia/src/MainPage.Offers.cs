/*
 * Builds the main offers page and keeps its location label current. The constructor lays out the
 * page, shows the location, requests location permission, then updates curloc whenever the app
 * publishes a "location" message. Click handlers either switch which panels are visible or open
 * the offer web page for the current region and user IDs. OfferTemplate supplies a per-item card
 * whose bindings read each bound item's img1 and regid values.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
            BuildPage();
            showloc();
            // The returned task is not awaited, so construction finishes while the permission
            // prompt may still be pending.
            Permissions.RequestAsync<Permissions.LocationAlways>();
#pragma warning disable CS0612 // Type or member is obsolete
            // The subscription only receives messages sent by the current App instance under
            // "location". Each string sent replaces curloc's text, so the label shows the latest
            // published location.
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "location", (obj, arg) =>
 #pragma warning restore CS0612 // Type or member is obsolete
            {
                curloc.Text = arg;
            });
        }
        /// <summary>
        /// Switches to the available-retailer view by hiding the filter panel, search box and
        /// notavail, showing the list and avail, clearing itemsadd and resetting the heading.
        /// </summary>
        void anavailclick(System.Object sender, System.EventArgs e) 
        {
            restfilt.IsVisible = false;
            restlist.IsVisible = true;
            itemsadd.Text = "";
            avail.IsVisible = true;
            notavail.IsVisible = false;
            thead.Text = "Top Exclusive Retailer";
            itemsearch.IsVisible = false;
        }
        void offrestclick_web(System.Object sender, System.EventArgs e)
        {
            // regid and UserID text are concatenated into the query string without encoding.
            Device.OpenUri(new Uri("https://offers.example/offer.php?regid=" + regid.Text + "&id=" + UserID.Text + ""));
        }

        DataTemplate OfferTemplate()
        {
            return new DataTemplate(() =>
            {
                var offerImage = new FFImageLoading.Forms.CachedImage
                {
                    WidthRequest = 360
                };
                offerImage.SetBinding(Element.AutomationIdProperty, "regid");
                offerImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "img1");

                var tap = new TapGestureRecognizer();
                tap.Tapped += offrestclick;

                var content = new StackLayout
                {
                    Margin = new Thickness(10),
                    WidthRequest = 390
                };
                // The layout holding the tap recognizer gets the item's regid as its AutomationId,
                // so the sender passed to offrestclick carries the tapped offer's regid.
                content.SetBinding(Element.AutomationIdProperty, "regid");
                content.GestureRecognizers.Add(tap);
                content.Children.Add(offerImage);

                var card = new Xamarin.Forms.PancakeView.PancakeView
                {
                    CornerRadius = new CornerRadius(20, 20, 20, 20),
                    BackgroundColor = Color.Orange,
                    HeightRequest = 150,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundGradientStartPoint = new Point(0, 0),
                    BackgroundGradientEndPoint = new Point(1, 0),
                    Content = content
                };

                var grid = new Grid();
                // A single star-width column lets the card take the full row width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.Children.Add(card);

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                layout.Children.Add(grid);
                return layout;
            });
        }
    }
}
