/*
 * Builds, in code, the view for one product row of the ItemsNew page: a product image on the left
 * with an add button or quantity stepper laid over its lower part, and name, description, price
 * and discount text on the right. FindResource looks up a key in the page's resources first and
 * then in the application's, returning null when neither has it. LoadDataTemplate uses it to fetch
 * the inverted-bool converter and the bold font, then nests frames, stacks, absolute layouts and a
 * two-column grid. Every shown value comes from bindings, so the row only fills in once its
 * binding context supplies properties such as img1, itemcode, quantity and itemdisprice. Taps go
 * to the page's Add_Clicked, desc_Clicked and inc_Clicked handlers.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Maps;
using Syrovia.Models;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.DeviceInfo;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.CommunityToolkit.Extensions;
using Color = Xamarin.Forms.Color;

namespace Syrovia

{
    public partial class ItemsNew : ContentPage
    {
        /// <summary>
        /// Page-level resources win over application-wide ones with the same key, and a missing or
        /// null dictionary is skipped, so the only failure mode is a null return that callers must
        /// cope with.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        #region LoadDataTemplate
        /// <summary>
        /// Every control and gesture recognizer is created with new on each call, so each row gets
        /// its own tree and no row shares handlers' senders with another.
        /// </summary>
        object LoadDataTemplate()
        {
            // If the key is missing, this cast yields null and the bindings below get no
            // converter, so the IsVisible targets would then follow the raw bool instead of its
            // inverse.
            var invertedBool = (IValueConverter)FindResource("InvertedBoolConverter");

            var productImage = new CachedImage
            {
                WidthRequest = 150,
                HeightRequest = 150,
                Aspect = Aspect.AspectFill
            };
            // Binding AutomationId to cat1 carries the row's category on the image element itself,
            // where code holding a reference to the view can read it.
            productImage.SetBinding(Element.AutomationIdProperty, "cat1");
            productImage.SetBinding(CachedImage.SourceProperty, "img1");

            var imageFrame = new Frame
            {
                CornerRadius = 5f,
                Padding = new Thickness(0),
                BorderColor = Color.Silver,
                HeightRequest = 150,
                BackgroundColor = Color.White,
                Content = productImage
            };

            var addLabel = new Label
            {
                StyleId = "addtocart",
                Text = "Add",
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Green
            };

            var addTap = new TapGestureRecognizer();
            // For a TapGestureRecognizer the sender passed to the handler is the view it is
            // attached to, here addFrame, whose AutomationId is bound to the row's itemcode.
            addTap.Tapped += Add_Clicked;

            var addFrame = new Frame
            {
                StyleId = "but1",
                CornerRadius = 5f,
                WidthRequest = 120,
                HeightRequest = 30,
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.Silver,
                Content = addLabel
            };
            addFrame.SetBinding(Element.AutomationIdProperty, "itemcode");
            // Through the inverted converter the add button shows only when IsVisiblebt is false;
            // for example IsVisiblebt = true hides it.
            addFrame.SetBinding(VisualElement.IsVisibleProperty, new Xamarin.Forms.Binding("IsVisiblebt", converter: invertedBool));
            addFrame.GestureRecognizers.Add(addTap);

            var descTap = new TapGestureRecognizer();
            // The recognizer sits on descStack rather than on the minus image, so the whole filled
            // stack area, not just the 17-unit icon, accepts the tap.
            descTap.Tapped += desc_Clicked;

            var descStack = new StackLayout
            {
                StyleId = "descstack",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Image
                    {
                        StyleId = "desc",
                        Margin = new Thickness(0, 12, 0, 0),
                        Source = ImageSource.FromFile("minus.png"),
                        WidthRequest = 17,
                        VerticalOptions = LayoutOptions.Center,
                    }
                }
            };
            descStack.GestureRecognizers.Add(descTap);

            // Kept invisible so it takes no space in the horizontal stack, while still holding the
            // itemcode beside the quantity label.
            var idLabel = new Label
            {
                StyleId = "id",
                FontSize = 15,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false
            };
            idLabel.SetBinding(Label.TextProperty, "itemcode");

            var quantityLabel = new Label
            {
                StyleId = "Quantity",
                TextColor = Color.Green,
                FontSize = 22,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                HeightRequest = 30,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The quantity text comes straight from the binding with no format, so the stepper
            // shows whatever the quantity property converts to as a string.
            quantityLabel.SetBinding(Label.TextProperty, "quantity");

            var incTap = new TapGestureRecognizer();
            incTap.Tapped += inc_Clicked;

            var incStack = new StackLayout
            {
                StyleId = "incstack",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Image
                    {
                        StyleId = "inc",
                        Margin = new Thickness(0, 5, 0, 0),
                        Source = ImageSource.FromFile("plus.png"),
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 17,
                    }
                }
            };
            incStack.GestureRecognizers.Add(incTap);

            var quantityFrame = new Frame
            {
                StyleId = "but2",
                CornerRadius = 5f,
                Padding = new Thickness(2),
                BorderColor = Color.Silver,
                Content = new StackLayout
                {
                    StyleId = "itqty",
                    WidthRequest = 100,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Children = { descStack, idLabel, quantityLabel, incStack }
                }
            };
            // Uses a different source property from the add button, IsVisiblelist, so the two
            // controls' visibility is set independently; the stepper shows when IsVisiblelist is
            // false.
            quantityFrame.SetBinding(VisualElement.IsVisibleProperty, new Xamarin.Forms.Binding("IsVisiblelist", converter: invertedBool));

            var buttonStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HeightRequest = 30,
                Children = { addFrame, quantityFrame }
            };
            // With all values proportional, width 1.2 makes the stack wider than its container,
            // and x 0.35 places it at (containerWidth - childWidth) * 0.35; for a 300-wide
            // container the stack is 360 wide and starts at (300 - 360) * 0.35 = -21.
            AbsoluteLayout.SetLayoutFlags(buttonStack, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(buttonStack, new Rectangle(0.35, 1, 1.2, 1));

            var viewControls = new AbsoluteLayout
            {
                StyleId = "ViewControls",
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 10, 10, 10),
                Children = { buttonStack }
            };
            // Proportional bounds right-align the controls (x 1) at 90% width and 39% height, and
            // y 1.1 puts the top at 1.1 * (H - 0.39H); for H = 150 that is about 100.65, so the
            // block ends about 9 units below the layout's bottom edge.
            AbsoluteLayout.SetLayoutBounds(viewControls, new Rectangle(1, 1.1, 0.90, 0.39));
            AbsoluteLayout.SetLayoutFlags(viewControls, AbsoluteLayoutFlags.All);

            var imageDetails = new StackLayout
            {
                StyleId = "imagedet",
                Orientation = StackOrientation.Vertical,
                Children =
                {
                    new Frame
                    {
                        BackgroundColor = Color.Transparent,
                        Padding = new Thickness(5, 15, 5, 0),
                        Margin = new Thickness(10, 0, 0, 0),
                        Content = new AbsoluteLayout
                        {
                            StyleId = "ViewLayout",
                            Children = { imageFrame, viewControls }
                        }
                    }
                }
            };
            Grid.SetRow(imageDetails, 0);
            // The image side goes in the first column, which is fixed at 150 units to match the
            // image frame's requested size.
            Grid.SetColumn(imageDetails, 0);

            var cartIdLabel = new Label { IsVisible = false, StyleId = "id", FontFamily = "Montserrat", FontSize = 15, HorizontalOptions = LayoutOptions.CenterAndExpand };
            // These two labels are hidden and take no space; they keep the cart id and item code
            // on the details side of the row.
            cartIdLabel.SetBinding(Label.TextProperty, "cartid");

            var itemCodeLabel = new Label { IsVisible = false, StyleId = "ItemCode", FontFamily = "Montserrat", FontSize = 15, HorizontalOptions = LayoutOptions.CenterAndExpand };
            itemCodeLabel.SetBinding(Label.TextProperty, "itemcode");

            var ratingStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image { Source = ImageSource.FromFile("rating.png") },
                    new Label { StyleId = "rating", FontFamily = "Montserrat", FontSize = 15 },
                }
            };

            var itemNameLabel = new Label
            {
                StyleId = "ItemName",
                FontSize = 20,
                FontFamily = (string)FindResource("BoldFont"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // FontFamily comes from the BoldFont resource; if that key is absent the cast yields
            // null and the label keeps its default font.
            itemNameLabel.SetBinding(Label.TextProperty, "itemcodeName");

            var itemDescLabel = new Label { StyleId = "Itemdesc", FontFamily = "Montserrat", FontSize = 15, HorizontalOptions = LayoutOptions.StartAndExpand };
            itemDescLabel.SetBinding(Label.TextProperty, "itemdescription");

            var priceLabel = new Label
            {
                StyleId = "Price",
                FontFamily = "Montserrat",
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 25, 0)
            };
            // The one-way binding prefixes the raw value with the rupee sign, so itemdisprice 499
            // shows as ₹499.
            priceLabel.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("itemdisprice", BindingMode.OneWay, stringFormat: "₹{0}"));

            var discountLabel = new Label
            {
                StyleId = "discountdis",
                FontFamily = "Montserrat",
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            discountLabel.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("discount", BindingMode.OneWay, stringFormat: "₹{0}"));

            var discountStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label { Text = "You saved:" },
                    discountLabel
                }
            };
            // Hidden when IsVisibleDisc is true, so the "You saved" line appears only for rows
            // whose IsVisibleDisc is false.
            discountStack.SetBinding(VisualElement.IsVisibleProperty, new Xamarin.Forms.Binding("IsVisibleDisc", converter: invertedBool));

            var discountHidden = new Label { StyleId = "discounthid", FontFamily = "Montserrat", FontSize = 14, IsVisible = false, HorizontalOptions = LayoutOptions.CenterAndExpand };
            // Unlike discountLabel, these hidden labels carry the discount and price without the ₹
            // prefix, so code reading their Text gets the bare number.
            discountHidden.SetBinding(Label.TextProperty, "discount");

            var priceHidden = new Label { StyleId = "pricehid", FontFamily = "Montserrat", FontSize = 14, IsVisible = false, HorizontalOptions = LayoutOptions.CenterAndExpand };
            priceHidden.SetBinding(Label.TextProperty, "itemdisprice");

            var itemDetails = new StackLayout
            {
                StyleId = "itemdet",
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(30, 15, 0, 0),
                Children =
                {
                    cartIdLabel,
                    itemCodeLabel,
                    ratingStack,
                    itemNameLabel,
                    itemDescLabel,
                    priceLabel,
                    discountStack,
                    discountHidden,
                    priceHidden
                }
            };
            Grid.SetRow(itemDetails, 0);
            // The details go in the star column, which takes whatever width remains after the
            // 150-unit image column.
            Grid.SetColumn(itemDetails, 1);

            var grid = new Grid
            {
                HeightRequest = 200,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(150) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                Children = { imageDetails, itemDetails }
            };

            // The outer stack, the frame and the grid all request a height of 200, and the frame's
            // 5-unit top and bottom padding leaves the grid 190 of it.
            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 200,
                BackgroundColor = Color.White,
                Children =
                {
                    new Frame
                    {
                        WidthRequest = 380,
                        HeightRequest = 200,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = Color.White,
                        Padding = new Thickness(0, 5, 0, 5),
                        CornerRadius = 5f,
                        Margin = new Thickness(5, 0, 0, 5),
                        Content = grid
                    }
                }
            };
        }
        #endregion
    }
}
