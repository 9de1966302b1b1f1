/*
 * Builds, in code, the view tree for one product card: a white card holding a two-column grid,
 * with the picture and the add and quantity controls on the left and the name, price and discount
 * labels on the right. Controls get their values by binding to properties of whatever item the
 * card is bound to, such as "img1", "quantity" and "itemdisprice", so one tree shape serves every
 * item. Taps on the add button and on the minus and plus areas go to handlers on the owning Items
 * page held in root, which must be set before LoadDataTemplate runs. A name scope on the outer
 * layout registers key controls under fixed names. FindResource looks up converters and fonts on
 * the page first, then on the application.
 */
using Syrovia.Models;
using FFImageLoading;
using Newtonsoft.Json;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class Items : ContentPage
    {
        /// <summary>
        /// Nested inside Items, so it can subscribe the page's tap handlers directly while keeping
        /// all of the card's layout code together in one method.
        /// </summary>
        private sealed class ItemTemplate
        {
            /// <summary>
            /// Owning page whose handlers and Resources the card uses; it is dereferenced without a
            /// null check in both LoadDataTemplate and FindResource, so a null value throws.
            /// </summary>
            internal Items root;

            /// <summary>
            /// Creates every control anew on each call, so each card gets its own tree, handlers
            /// and name scope; the returned outer StackLayout is the card's root element.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 200,
                    BackgroundColor = Color.White
                };

                var card = new Frame
                {
                    WidthRequest = 380,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0, 5, 0, 5),
                    CornerRadius = 5,
                    Margin = new Thickness(5, 0, 0, 5)
                };

                var grid = new Grid
                {
                    HeightRequest = 250,
                    BackgroundColor = Color.White
                };
                // A fixed 150-unit first column matches the 150x150 picture; the star column gives
                // the details panel whatever width remains.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Left column: picture with the add button and quantity controls over it
                var imagedet = new StackLayout { Orientation = StackOrientation.Vertical };
                Grid.SetRow(imagedet, 0);
                Grid.SetColumn(imagedet, 0);

                var imageHolder = new Frame
                {
                    BackgroundColor = Color.Transparent,
                    Padding = new Thickness(5, 15, 5, 0),
                    Margin = new Thickness(10, 0, 0, 0)
                };

                // Children of an AbsoluteLayout draw in insertion order, so the image frame added
                // first sits underneath the controls added after it.
                var viewLayout = new AbsoluteLayout();

                var imageFrame = new Frame
                {
                    CornerRadius = 5,
                    Padding = new Thickness(0),
                    BorderColor = Color.Silver,
                    HeightRequest = 150,
                    BackgroundColor = Color.White
                };

                var itemImage = new FFImageLoading.Forms.CachedImage
                {
                    WidthRequest = 150,
                    HeightRequest = 150,
                    Aspect = Aspect.AspectFill
                };
                itemImage.SetBinding(Element.AutomationIdProperty, "cat1");
                itemImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "img1");
                imageFrame.Content = itemImage;
                viewLayout.Children.Add(imageFrame);

                var viewControls = new AbsoluteLayout
                {
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(10, 10, 10, 10)
                };
                // With AbsoluteLayoutFlags.All every bound is proportional: width 0.9 and height
                // 0.39 of the parent, x 1 aligned to the right edge, and y 1.1 pushed past the
                // bottom. For a 150-tall parent, before margins, the height is about 58.5, y is
                // 1.1 × (150 − 58.5) ≈ 100.7, and the bottom lands near 159, a little below the
                // image.
                AbsoluteLayout.SetLayoutBounds(viewControls, new Rectangle(1, 1.1, 0.9, 0.39));
                AbsoluteLayout.SetLayoutFlags(viewControls, AbsoluteLayoutFlags.All);

                var buttons = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HeightRequest = 30
                };
                AbsoluteLayout.SetLayoutFlags(buttons, AbsoluteLayoutFlags.All);
                // Width 1.2 makes the button stack wider than its parent, and x 0.35 gives 0.35 ×
                // (W − 1.2W) = −0.07W, so the stack starts slightly left of the parent and
                // overhangs both sides.
                AbsoluteLayout.SetLayoutBounds(buttons, new Rectangle(0.35, 1, 1.2, 1));

                var but1 = new Frame
                {
                    CornerRadius = 5,
                    WidthRequest = 120,
                    HeightRequest = 30,
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BorderColor = Color.Silver
                };
                // The item code is copied into AutomationId, where the add handler can read it
                // from the tapped view.
                but1.SetBinding(Element.AutomationIdProperty, "itemcode");
                // Visibility passes through the resource named InvertedBoolConverter; if that
                // resource is missing, FindResource returns null, the cast still succeeds, and the
                // binding runs with no converter.
                but1.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsVisiblebt", converter: (IValueConverter)FindResource("InvertedBoolConverter")));
                var addTap = new TapGestureRecognizer();
                // Every card subscribes the same page method, so the handler has to tell cards
                // apart from the tapped view rather than from the subscription.
                addTap.Tapped += root.Add_Clicked;
                but1.GestureRecognizers.Add(addTap);

                var addtocart = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    Text = "Add",
                    TextTransform = TextTransform.Uppercase,
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Green,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                but1.Content = addtocart;
                buttons.Children.Add(but1);

                var but2 = new Frame
                {
                    CornerRadius = 5,
                    Padding = new Thickness(2),
                    BorderColor = Color.Silver
                };
                // The quantity panel's visibility follows IsVisiblelist, while the add button
                // follows IsVisiblebt, so the two panels are switched by separate item properties.
                but2.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsVisiblelist", converter: (IValueConverter)FindResource("InvertedBoolConverter")));

                // StyleId is set here explicitly, so the later RegisterName call keeps "itqty"
                // rather than assigning a name.
                var itqty = new StackLayout
                {
                    WidthRequest = 100,
                    Orientation = StackOrientation.Horizontal,
                    StyleId = "itqty",
                    HorizontalOptions = LayoutOptions.Center
                };

                var descstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The tap target is the whole expanding stack, not the 17-wide icon, which makes
                // the minus area easier to hit.
                var descTap = new TapGestureRecognizer();
                descTap.Tapped += root.desc_Clicked;
                descstack.GestureRecognizers.Add(descTap);

                var desc = new Image
                {
                    Margin = new Thickness(0, 12, 0, 0),
                    Source = ImageSource.FromFile("minus.png"),
                    WidthRequest = 17,
                    VerticalOptions = LayoutOptions.Center
                };
                descstack.Children.Add(desc);
                itqty.Children.Add(descstack);

                // Hidden label that keeps the item code inside the quantity row, next to the
                // quantity value.
                var quantityId = new Label
                {
                    StyleId = "id",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                quantityId.SetBinding(Label.TextProperty, "itemcode");
                itqty.Children.Add(quantityId);

                var quantity = new Label
                {
                    TextColor = Color.Green,
                    StyleId = "Quantity",
                    FontSize = 22,
                    FontAttributes = FontAttributes.Bold,
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                quantity.SetBinding(Label.TextProperty, "quantity");
                itqty.Children.Add(quantity);

                var incstack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Same wiring as the minus area: the expanding stack is tapped, and the page's
                // inc_Clicked receives it.
                var incTap = new TapGestureRecognizer();
                incTap.Tapped += root.inc_Clicked;
                incstack.GestureRecognizers.Add(incTap);

                var inc = new Image
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    Source = ImageSource.FromFile("plus.png"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 17
                };
                incstack.Children.Add(inc);
                itqty.Children.Add(incstack);

                but2.Content = itqty;
                buttons.Children.Add(but2);
                viewControls.Children.Add(buttons);
                viewLayout.Children.Add(viewControls);
                imageHolder.Content = viewLayout;
                imagedet.Children.Add(imageHolder);
                grid.Children.Add(imagedet);

                // Right column: item details
                var itemdet = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(30, 0, 0, 0)
                };
                Grid.SetRow(itemdet, 0);
                Grid.SetColumn(itemdet, 1);

                // Hidden label holding the cart id next to the item's details; it is never shown.
                var cartId = new Label
                {
                    StyleId = "id",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                cartId.SetBinding(Label.TextProperty, "cartid");
                itemdet.Children.Add(cartId);

                var itemCode = new Label
                {
                    StyleId = "ItemCode",
                    FontSize = 18,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                itemCode.SetBinding(Label.TextProperty, "itemcode");
                itemdet.Children.Add(itemCode);

                var ratingLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                ratingLayout.Children.Add(new Image { Source = ImageSource.FromFile("rating.png") });
                // This label gets no binding or text here; it is reachable only through the
                // "rating" name registered below.
                var rating = new Label
                {
                    FontSize = 15,
                    FontFamily = "Montserrat"
                };
                ratingLayout.Children.Add(rating);
                itemdet.Children.Add(ratingLayout);

                var itemName = new Label
                {
                    StyleId = "ItemName",
                    FontSize = 22,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                itemName.SetBinding(Label.TextProperty, "itemcodeName");
                // The font comes from the resource named BoldFont; a missing key gives null, which
                // leaves the default font, while a non-string value would throw
                // InvalidCastException at this cast.
                itemName.FontFamily = (string)FindResource("BoldFont");
                itemdet.Children.Add(itemName);

                var itemDescription = new Label
                {
                    StyleId = "Itemdesc",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                itemDescription.SetBinding(Label.TextProperty, "itemdescription");
                itemdet.Children.Add(itemDescription);

                var price = new Label
                {
                    StyleId = "Price",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 25, 0)
                };
                // The format prefixes the rupee sign, so a bound value of 120 displays as "₹120".
                price.SetBinding(Label.TextProperty, new Binding("itemdisprice", BindingMode.OneWay, stringFormat: "₹{0}"));
                itemdet.Children.Add(price);

                var discountLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
                // The whole "You saved" row, label and amount together, follows IsVisibleDisc
                // through the same converter resource.
                discountLayout.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("IsVisibleDisc", converter: (IValueConverter)FindResource("InvertedBoolConverter")));
                discountLayout.Children.Add(new Label { Text = "You saved:" });

                var discountShown = new Label
                {
                    StyleId = "discountdis",
                    FontSize = 15,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                discountShown.SetBinding(Label.TextProperty, new Binding("discount", BindingMode.OneWay, stringFormat: "₹{0}"));
                discountLayout.Children.Add(discountShown);
                itemdet.Children.Add(discountLayout);

                // Hidden copy of the discount without the "₹" prefix, so it holds the bare value
                // ("120" rather than "₹120").
                var discountHidden = new Label
                {
                    StyleId = "discounthid",
                    FontSize = 14,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                discountHidden.SetBinding(Label.TextProperty, "discount");
                itemdet.Children.Add(discountHidden);

                // Hidden copy of the discounted price, likewise unformatted, beside the formatted
                // price label above.
                var priceHidden = new Label
                {
                    StyleId = "pricehid",
                    FontSize = 14,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsVisible = false
                };
                priceHidden.SetBinding(Label.TextProperty, "itemdisprice");
                itemdet.Children.Add(priceHidden);

                grid.Children.Add(itemdet);
                card.Content = grid;
                itemLayout.Children.Add(card);

                // The name scope is attached to this card's own root layout, so each card created
                // by a call holds the same names without clashing with other cards.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(itemLayout, nameScope);
                // Only these controls get names; the hidden labels are told apart only by the
                // StyleIds set in their initializers.
                RegisterName(nameScope, "imagedet", imagedet);
                RegisterName(nameScope, "ViewLayout", viewLayout);
                RegisterName(nameScope, "ViewControls", viewControls);
                RegisterName(nameScope, "but1", but1);
                RegisterName(nameScope, "addtocart", addtocart);
                RegisterName(nameScope, "but2", but2);
                RegisterName(nameScope, "itqty", itqty);
                RegisterName(nameScope, "descstack", descstack);
                RegisterName(nameScope, "desc", desc);
                RegisterName(nameScope, "Quantity", quantity);
                RegisterName(nameScope, "incstack", incstack);
                RegisterName(nameScope, "inc", inc);
                RegisterName(nameScope, "itemdet", itemdet);
                RegisterName(nameScope, "rating", rating);

                return itemLayout;
            }

            /// <summary>
            /// Registers the element through the INameScope interface. StyleId is filled in only
            /// when it is null, so but1 gets "but1", while quantity keeps its explicit "Quantity"
            /// and itqty keeps "itqty".
            /// </summary>
            private static void RegisterName(Xamarin.Forms.Internals.NameScope nameScope, string name, Element element)
            {
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            /// <summary>
            /// Looks up a resource by key on the owning page first, then on the application. It
            /// returns null when neither has the key, which callers then cast.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                // Page resources take priority, so a key defined both on the page and on the
                // application resolves to the page's value.
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                // The null-conditional covers a missing Application.Current as well as a missing
                // application dictionary.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                // A null result passes through the callers' reference-type casts without error,
                // leaving the binding with no converter or the label with the default font.
                return null;
            }
        }
    }
}
