/*
 * Builds the Items page's view tree from XAML and defines the card template for offer entries.
 * `__InitComponentRuntime` loads the markup and copies each named element into a field, so code
 * that touches those fields has to run after it. `CreateOfferTemplate` produces a `DataTemplate`
 * whose three text labels come from `CreateOfferLabel`. Each label binds its text to an item
 * property and its `AutomationId` to the item's `regid`.
 */
using Syrovia.Models;
using FFImageLoading;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class Items : ContentPage
    {
        /// <summary>
        /// Loading the XAML comes first because it creates the elements and registers their names
        /// in the page's name scope. Each following lookup resolves one of those names into its
        /// typed field.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Syrovia.Items));
            restdis = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "restdis");
            backpush = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "backpush");
            restnamescr = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "restnamescr");
            itemsearchframe = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "itemsearchframe");
            itemsearchnab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "itemsearchnab");
            // This field is typed as an SVG-capable cached image from FFImageLoading rather than a
            // plain `Image`, so the lookup uses that type.
            loadimg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Svg.Forms.SvgCachedImage>(this, "loadimg");
            dis1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "dis1");
            itemsview = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "itemsview");
            restname = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "restname");
            rating = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "rating");
            keyword = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "keyword");
            location = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "location");
            distance = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "distance");
            delchgs = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "delchgs");
            advbook = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "advbook");
            nextbookdate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "nextbookdate");
            LV = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CollectionView>(this, "LV");
            itemsearch = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "itemsearch");
            cotsumframe = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "cotsumframe");
            botframe = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>(this, "botframe");
            resturent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "resturent");
            cartitem = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "cartitem");
            itemsadd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "itemsadd");
            UserID = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "UserID");
            regid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "regid");
        }

        /// <summary>
        /// The factory lambda runs each time the owning list realizes an item, so every offer gets
        /// its own fresh view tree. The bindings then resolve against that item's `BindingContext`.
        /// </summary>
        private DataTemplate CreateOfferTemplate()
        {
            return new DataTemplate(() =>
            {
                var offerImage = new Image
                {
                    Source = "offer.png",
                    WidthRequest = 70,
                    VerticalOptions = LayoutOptions.Center
                };

                // Font sizes step down from 20 to 16 to 14, and only the discount line is bold,
                // which makes the discount the most prominent text on the card.
                var discountLabel = CreateOfferLabel("discper", 20);
                discountLabel.FontAttributes = FontAttributes.Bold;
                var fromLabel = CreateOfferLabel("tfrom", 16);
                var areaLabel = CreateOfferLabel("subloc", 14);

                var textStack = new StackLayout();
                textStack.Children.Add(discountLabel);
                textStack.Children.Add(fromLabel);
                textStack.Children.Add(areaLabel);

                // The horizontal row places the fixed-width offer image on the left and the
                // vertical text stack to its right, with both centred vertically.
                var rowStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                rowStack.Children.Add(offerImage);
                rowStack.Children.Add(textStack);

                // The 15-unit left and 5-unit top margin inset the content from the card's rounded
                // edge.
                var contentStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(15, 5, 0, 0)
                };
                contentStack.Children.Add(rowStack);

                // The card's size is fixed at 360 by 130 rather than measured from its content.
                var card = new global::Xamarin.Forms.PancakeView.PancakeView
                {
                    CornerRadius = new CornerRadius(20, 20, 20, 20),
                    Margin = new Thickness(3, 0, 0, 0),
                    HeightRequest = 130,
                    WidthRequest = 360,
                    BackgroundGradientStartPoint = new Point(0, 0),
                    BackgroundGradientEndPoint = new Point(1, 0),
                    Content = contentStack
                };

                // The card is wrapped in a filling vertical stack, so the template root stretches
                // across the list width while the card keeps its requested width.
                var outerStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                outerStack.Children.Add(card);
                return outerStack;
            });
        }

        /// <summary>
        /// Each call returns a new black label on a transparent background, with `fontSize` and
        /// `textPath` as its only varying inputs.
        /// </summary>
        private static Label CreateOfferLabel(string textPath, double fontSize)
        {
            var label = new Label
            {
                TextColor = Color.Black,
                FontSize = fontSize,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent
            };
            // All three labels bind `AutomationId` to the same `regid` property, so every label
            // within one card carries the same identifier value.
            label.SetBinding(Element.AutomationIdProperty, new Binding("regid"));
            // The `textPath` binding resolves against the item's binding context rather than
            // against the page.
            label.SetBinding(Label.TextProperty, new Binding(textPath));
            return label;
        }
    }
}
