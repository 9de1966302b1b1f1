/*
 * Builds in code the item template for a list of cards on MainPage. Each card pairs a 150-unit
 * image tile with a column of text labels, and every shown value comes from bindings to named
 * properties of the item's binding context. FindResource supplies the converter and the font
 * names, looking in the page's resources before the application's. Taps on the image tile go to
 * subimg_Clicked, and taps on the text column go to TapGestureRecognizer_Tapped_2; both are
 * handlers of this class.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.PancakeView;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Syrovia.Models;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;
using System.Runtime;
using Plugin.DeviceInfo;
using Syrovia.Utils;

namespace Syrovia
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Checks the page's own dictionary first, so a key defined on the page overrides one of
        /// the same name at application level. Only when the page lacks the key is the application
        /// dictionary indexed.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The factory lambda runs once for each item the list realizes. Each card therefore gets
        /// its own views, gesture recognizers and name scope, and repeats the resource lookups.
        /// </summary>
        private DataTemplate CreateSubCategoryTemplate()
        {
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout();

                // The margin (left 0, top 5, right 10, bottom 5) spaces consecutive cards. The
                // fixed height of 150 matches the image frame, so the tile fills the card
                // vertically.
                var card = new PancakeView
                {
                    CornerRadius = new CornerRadius(20),
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 5, 10, 5),
                    HeightRequest = 150,
                    Shadow = new DropShadow
                    {
                        Color = Color.FromHex("#D9D9D9"),
                        Offset = new Point(5, 5),
                        BlurRadius = 1
                    }
                };

                var cardContent = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var imageFrame = new Frame
                {
                    StyleId = "imgbut",
                    HasShadow = true,
                    CornerRadius = 0,
                    Padding = new Thickness(0),
                    BorderColor = Color.Silver,
                    BackgroundColor = Color.Transparent,
                    WidthRequest = 150,
                    HeightRequest = 150
                };

                // The AbsoluteLayout lets the image stack and the status stack below be drawn in
                // the same area. Both are added without layout bounds, so they share the top-left
                // origin, and the later one, the status label, is drawn over the images.
                var viewLayout = new AbsoluteLayout
                {
                    StyleId = "ViewLayout",
                    HeightRequest = 100,
                    WidthRequest = 100
                };

                // The scope is attached to the item root, and "ViewLayout" is registered in it. A
                // name lookup starting from a realized item can then find this item's
                // AbsoluteLayout rather than one belonging to another card.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(itemLayout, nameScope);
                nameScope.RegisterName("ViewLayout", viewLayout);

                var imageLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The same cat1 value is bound as AutomationId on imageLayout, on both images, on
                // statusLayout and on infoLayout. Whichever of these views is the tap's sender
                // carries that value.
                imageLayout.SetBinding(AutomationIdProperty, "cat1");
                var imageTap = new TapGestureRecognizer();
                imageTap.Tapped += subimg_Clicked;
                imageLayout.GestureRecognizers.Add(imageTap);

                // Both images load the same img1 source. This one is passed through
                // GrayscaleTransformation, and its visibility follows img1vis through the
                // InvertedBoolConverter resource. The next image stays in colour and follows
                // img2vis. Because they sit in a vertical StackLayout, they stack if both are
                // visible.
                var grayImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 150,
                    HeightRequest = 150
                };
                grayImage.SetBinding(AutomationIdProperty, "cat1");
                grayImage.SetBinding(CachedImage.SourceProperty, "img1");
                // The cast to IValueConverter throws if the resource found under that key is of
                // another type.
                grayImage.SetBinding(IsVisibleProperty, new Binding("img1vis", converter: (IValueConverter)FindResource("InvertedBoolConverter")));
                grayImage.Transformations.Add(new GrayscaleTransformation());
                imageLayout.Children.Add(grayImage);

                var colorImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 150,
                    HeightRequest = 150
                };
                colorImage.SetBinding(AutomationIdProperty, "cat1");
                colorImage.SetBinding(CachedImage.SourceProperty, "img1");
                colorImage.SetBinding(IsVisibleProperty, new Binding("img2vis", converter: (IValueConverter)FindResource("InvertedBoolConverter")));
                imageLayout.Children.Add(colorImage);

                viewLayout.Children.Add(imageLayout);

                var statusLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 0)
                };
                statusLayout.SetBinding(AutomationIdProperty, "cat1");
                // This stack gets its own recognizer bound to the same handler as the image stack.
                // It lies on top of the images, so a tap on the overlay still reaches
                // subimg_Clicked.
                var statusTap = new TapGestureRecognizer();
                statusTap.Tapped += subimg_Clicked;
                statusLayout.GestureRecognizers.Add(statusTap);

                // The top margin of 45 pushes the opensta text down into the middle of the
                // 150-unit tile. White bold text is drawn over the image.
                var openStatusLabel = new Label
                {
                    Margin = new Thickness(5, 45, 0, 0),
                    StyleId = "opensta",
                    TextColor = Color.White,
                    FontFamily = (string)FindResource("BoldFont"),
                    FontSize = 20,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextType = TextType.Html,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                openStatusLabel.SetBinding(Label.TextProperty, "opensta");
                statusLayout.Children.Add(openStatusLabel);

                viewLayout.Children.Add(statusLayout);
                imageFrame.Content = viewLayout;
                cardContent.Children.Add(imageFrame);

                var infoLayout = new StackLayout
                {
                    StyleId = "restdetinfo",
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 10, 20, 10),
                    WidthRequest = 160
                };
                infoLayout.SetBinding(AutomationIdProperty, "cat1");
                var infoTap = new TapGestureRecognizer();
                // The text column uses a different handler from the image tile, so a tap on the
                // image and a tap on the text can lead to different actions.
                infoTap.Tapped += TapGestureRecognizer_Tapped_2;
                infoLayout.GestureRecognizers.Add(infoTap);

                var subCategoryLabel = new Label
                {
                    StyleId = "subcat",
                    FontFamily = (string)FindResource("BoldFont"),
                    TextType = TextType.Html,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold
                };
                subCategoryLabel.SetBinding(Label.TextProperty, "cat1");
                infoLayout.Children.Add(subCategoryLabel);

                var keywordLabel = new Label
                {
                    StyleId = "keword",
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontFamily = (string)FindResource("NormalFont"),
                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                keywordLabel.SetBinding(Label.TextProperty, "keyword");
                infoLayout.Children.Add(keywordLabel);

                var distanceLabel = new Label
                {
                    StyleId = "dist",
                    FontFamily = "Montserrat",
                    FontSize = 13,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                distanceLabel.SetBinding(Label.TextProperty, "dist");
                infoLayout.Children.Add(distanceLabel);

                // Created with IsVisible false, and no binding changes it. The sta1 text is bound
                // into the tree but never displayed. The same holds for regid1 below.
                var statusLabel = new Label
                {
                    StyleId = "reststa",
                    FontSize = 13,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextType = TextType.Html,
                    WidthRequest = 100,
                    IsVisible = false
                };
                statusLabel.SetBinding(Label.TextProperty, "sta1");
                infoLayout.Children.Add(statusLabel);

                var regIdLabel = new Label
                {
                    StyleId = "regid",
                    FontSize = 13,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextType = TextType.Html,
                    IsVisible = false
                };
                regIdLabel.SetBinding(Label.TextProperty, "regid1");
                infoLayout.Children.Add(regIdLabel);

                // Both Y values are 0, so the dashed rule is horizontal and runs from x 500 back
                // to 0. That is wider than the 200-unit width request.
                var separator = new Line
                {
                    WidthRequest = 200,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0),
                    X1 = 500,
                    Y1 = 0,
                    X2 = 0,
                    Y2 = 0,
                    Stroke = new SolidColorBrush(Color.LightGray),
                    StrokeDashArray = new DoubleCollection { 1, 1 },
                    StrokeDashOffset = 12,
                    StrokeThickness = 3,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                infoLayout.Children.Add(separator);

                // A horizontal row places offer.png at the top left of the discount lines.
                // VerticalOptions Start keeps the icon level with the first line when both
                // discount labels show text.
                var offerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var offerIcon = new Image
                {
                    Source = "offer.png",
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Start
                };
                offerLayout.Children.Add(offerIcon);

                var discountsLayout = new StackLayout();

                var discountOfferLayout = new StackLayout();
                // Both discount labels share the StyleId "discount". They differ in colour, and in
                // font resource: NormalFont here and BoldFont below. Each sits in its own
                // single-child StackLayout inside discountsLayout.
                var discountOfferLabel = new Label
                {
                    StyleId = "discount",
                    FontFamily = (string)FindResource("NormalFont"),
                    TextType = TextType.Html,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.FromHex("#203864"),
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                discountOfferLabel.SetBinding(Label.TextProperty, "discoff");
                discountOfferLayout.Children.Add(discountOfferLabel);
                discountsLayout.Children.Add(discountOfferLayout);

                var deliveryDiscountLayout = new StackLayout();
                var deliveryDiscountLabel = new Label
                {
                    StyleId = "discount",
                    FontFamily = (string)FindResource("BoldFont"),
                    TextType = TextType.Html,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.FromHex("#7F6000"),
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                deliveryDiscountLabel.SetBinding(Label.TextProperty, "deldisc");
                deliveryDiscountLayout.Children.Add(deliveryDiscountLabel);
                discountsLayout.Children.Add(deliveryDiscountLayout);

                offerLayout.Children.Add(discountsLayout);
                infoLayout.Children.Add(offerLayout);
                cardContent.Children.Add(infoLayout);
                card.Content = cardContent;
                itemLayout.Children.Add(card);
                // Only the outer StackLayout is returned. The card, and everything nested in it,
                // is reachable only as its child.
                return itemLayout;
            });
        }
    }
}
