/*
 * Builds the whole main page in code rather than XAML: a title bar with location labels and a
 * profile button, a main area holding a search box, filters, an offers carousel, a category strip
 * and a sub-category list, and a bottom area with an order-status panel, a cart summary bar and
 * three menu buttons. BuildPage assembles these sections from the Create helpers, and each helper
 * also stores its key views in the page's fields so other members of the partial class can later
 * show, hide or fill them. Tap and click handlers defined elsewhere in the class are wired up
 * while the views are built. The page starts with only the loader visible, because the container
 * holding everything else is created hidden.
 */
using System;
using System.Net;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Sockets;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Maps;
using Plugin.DeviceInfo;
using System.ComponentModel;
using System.Collections.Generic;
using System.Security.Cryptography;
using static System.Net.WebRequestMethods;
namespace Syrovia
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Location labels in the title bar: curloc is the bold orange heading row and loct is the
        /// smaller line under it. Both are created in CreateTitleView.
        /// </summary>
        private Label curloc;
        private Label loct;
        private ImageButton userprbt;
        /// <summary>
        /// Animated loader shown at the top of the page content. It stays visible alongside dis1,
        /// so swapping between loading and loaded states means toggling both.
        /// </summary>
        private FFImageLoading.Svg.Forms.SvgCachedImage loadimg;
        /// <summary>
        /// Container for the main area and bottom area. It starts hidden, so until something sets
        /// IsVisible the page shows only loadimg.
        /// </summary>
        private StackLayout dis1;
        private Image itemsearch;
        /// <summary>
        /// Hidden row holding ttype, a large centred label. It sits between the search box and the
        /// filter row.
        /// </summary>
        private StackLayout notavail;
        private Label ttype;
        private StackLayout restfilt;
        private CollectionView restlist;
        /// <summary>
        /// Carousel created in CreateListHeader with OfferTemplate as its item template. It is the
        /// first child of the list header.
        /// </summary>
        private global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl LV;
        private StackLayout avail;
        private CollectionView Category;
        private Label thead;
        /// <summary>
        /// UserID and regid are invisible labels kept in the layout. They can hold values without
        /// ever being shown.
        /// </summary>
        private Label UserID;
        private Label regid;
        /// <summary>
        /// Order-status, cart and menu views from CreateBottomArea. orddet and cotsumframe start
        /// hidden, while the menu buttons are always shown.
        /// </summary>
        private StackLayout orddet;
        private Label dustatus;
        private Label dumessage;
        private Xamarin.Forms.PancakeView.PancakeView cotsumframe;
        private StackLayout botframe;
        private Label resturent;
        private Label cartitem;
        private Label itemsadd;
        private ImageButton Foodbutton;
        private ImageButton Meatbutton;
        private ImageButton Store;

        /// <summary>
        /// Must run once per page instance. Resources.Add throws on a duplicate key, and every
        /// helper overwrites the fields it assigns, so a second call would also detach the old
        /// views from the fields.
        /// </summary>
        private void BuildPage()
        {
            // Registered on the page's own resource dictionary, so templates resolved against this
            // page can refer to it by this key.
            Resources.Add("InvertedBoolConverter", new Xamarin.CommunityToolkit.Converters.InvertedBoolConverter());
            NavigationPage.SetHasBackButton(this, false);
            // The title view replaces the navigation bar's default title. Its location and profile
            // controls are built and stored in fields by CreateTitleView.
            NavigationPage.SetTitleView(this, CreateTitleView());

            loadimg = new FFImageLoading.Svg.Forms.SvgCachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 100,
                Source = "loadernew.gif",
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            UserID = new Label { IsVisible = false };
            regid = new Label { IsVisible = false };

            // The carousel, category strip and headings are the list's Header rather than
            // siblings. That way they scroll together with the sub-category items instead of
            // staying pinned above them.
            restlist = new CollectionView
            {
                Header = CreateListHeader(),
                ItemTemplate = CreateSubCategoryTemplate()
            };

            // Order inside the main column: search box with the not-available and filter rows,
            // then the list with its header, then the hidden id labels.
            var mainContent = new StackLayout
            {
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.Fill,
                Children =
                {
                    CreateSearchSection(),
                    restlist,
                    new StackLayout { Children = { UserID, regid } }
                }
            };

            // FillAndExpand lets this wrapper take all height left over after the bottom area.
            // That keeps the order panel, cart bar and menu pushed to the bottom of dis1.
            var scrollArea = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { mainContent }
            };

            dis1 = new StackLayout
            {
                IsVisible = false,
                Children = { scrollArea, CreateBottomArea() }
            };

            // Final content is the loader followed by dis1. Only the loader shows at first,
            // because dis1 is hidden.
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White,
                Children = { loadimg, dis1 }
            };
        }

        /// <summary>
        /// Lays out the title bar as a two-column grid. The location panel goes in a fixed 200-unit
        /// first column and the profile button is aligned to the end, all inside a white
        /// PancakeView with a drop shadow.
        /// </summary>
        private View CreateTitleView()
        {
            curloc = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                TextColor = Color.OrangeRed,
                Text = "Location"
            };

            var dropDownButton = new ImageButton
            {
                Source = "drbt.png",
                HeightRequest = 10,
                WidthRequest = 10,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Transparent
            };
            // The small drop-down arrow and the tap recognizer on the whole location row call
            // different handlers. An arrow tap raises ImageButton_Clicked_1, while a tap elsewhere
            // on the row raises TapGestureRecognizer_Tapped_3.
            dropDownButton.Clicked += ImageButton_Clicked_1;

            var locationRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = { curloc, dropDownButton }
            };
            var locationTap = new TapGestureRecognizer();
            locationTap.Tapped += TapGestureRecognizer_Tapped_3;
            locationRow.GestureRecognizers.Add(locationTap);

            loct = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.Start
            };

            var locationPanel = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Children = { locationRow, loct }
            };

            userprbt = new ImageButton
            {
                HorizontalOptions = LayoutOptions.End,
                Source = "user.png",
                WidthRequest = 25,
                HeightRequest = 25,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start
            };
            // The profile icon button raises ImageButton_Clicked.
            userprbt.Clicked += ImageButton_Clicked;

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(200) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            grid.Children.Add(locationPanel, 0, 0);
            grid.Children.Add(userprbt, 2, 0);

            // The shadow is offset 10 units right and down. The 10-unit bottom margin leaves space
            // between the title bar and the content below.
            return new Xamarin.Forms.PancakeView.PancakeView
            {
                CornerRadius = 0,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Shadow = new Xamarin.Forms.PancakeView.DropShadow
                {
                    Color = Color.Black,
                    Offset = new Point(10, 10)
                },
                Content = new StackLayout
                {
                    Margin = new Thickness(10),
                    Children = { grid }
                }
            };
        }

        /// <summary>
        /// Returns a stack of the tappable search box, the hidden not-available row and the hidden
        /// filter row. It assigns itemsearch, ttype, notavail and restfilt along the way.
        /// </summary>
        private View CreateSearchSection()
        {
            itemsearch = new Image
            {
                Source = "search1.png",
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 30,
                HeightRequest = 30
            };

            // The frame looks like a text box but holds only a gray placeholder label and an icon,
            // with no Entry. Searching starts from the frame's tap handler,
            // TapGestureRecognizer_Tapped.
            var searchFrame = new Frame
            {
                CornerRadius = 5,
                HeightRequest = 40,
                BorderColor = Color.FromHex("#D9D9D9"),
                Margin = new Thickness(0, 5, 20, 5),
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.Start,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            TextColor = Color.Gray,
                            VerticalTextAlignment = TextAlignment.Center,
                            Text = "Search here"
                        },
                        itemsearch
                    }
                }
            };
            var searchTap = new TapGestureRecognizer();
            searchTap.Tapped += TapGestureRecognizer_Tapped;
            searchFrame.GestureRecognizers.Add(searchTap);

            ttype = new Label
            {
                FontSize = 24,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            notavail = new StackLayout
            {
                IsVisible = false,
                HeightRequest = 100,
                Orientation = StackOrientation.Horizontal,
                Children = { ttype }
            };

            // Four filter buttons whose backgrounds deepen from a light to a darker orange left to
            // right. Only "Distance" uses the bold font resource. The row starts hidden.
            restfilt = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                Children =
                {
                    CreateFilterButton("Pure Veg", "#FFD582", "NormalFont"),
                    CreateFilterButton("Distance", "#FFC47A", "BoldFont"),
                    CreateFilterButton("Rating", "#FFAC46", "NormalFont"),
                    CreateFilterButton("Low Cost", "#FF9818", "NormalFont")
                }
            };

            return new StackLayout
            {
                Children = { searchFrame, notavail, restfilt }
            };
        }

        /// <summary>
        /// Builds one filter button. fontKey is resolved through FontResource, so it must name a
        /// string in the application resources. backgroundHex goes to Color.FromHex.
        /// </summary>
        private static Button CreateFilterButton(string text, string backgroundHex, string fontKey)
        {
            return new Button
            {
                Text = text,
                BorderColor = Color.Silver,
                CornerRadius = 10,
                BackgroundColor = Color.FromHex(backgroundHex),
                FontFamily = FontResource(fontKey),
                FontSize = 14
            };
        }

        /// <summary>
        /// Builds the list header in order: carousel, hidden "WHAT'S ON YOUR MIND ?" heading,
        /// separator, hidden category strip, separator, then thead centred between two divider
        /// lines. It stores LV, avail, Category and thead.
        /// </summary>
        private View CreateListHeader()
        {
            LV = new global::CarouselView.FormsPlugin.Abstractions.CarouselViewControl
            {
                HeightRequest = 150,
                Margin = new Thickness(0, 5, 10, 0),
                ShowIndicators = true,
                IndicatorsShape = global::CarouselView.FormsPlugin.Abstractions.IndicatorsShape.Square,
                IndicatorsTintColor = Color.LightGray,
                CurrentPageIndicatorTintColor = Color.FromHex("#FF0088"),
                Orientation = global::CarouselView.FormsPlugin.Abstractions.CarouselViewOrientation.Horizontal,
                InterPageSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AnimateTransition = true,
                ItemTemplate = OfferTemplate()
            };

            // The heading is flanked by two 100-unit lines, and the label is fixed at 160 units so
            // the three pieces stay centred together.
            avail = new StackLayout
            {
                IsVisible = false,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            CreateDividerLine(100),
                            new Label
                            {
                                FontSize = 14,
                                VerticalOptions = LayoutOptions.Center,
                                Margin = new Thickness(0, 0, 0, 5),
                                WidthRequest = 160,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Text = "WHAT'S ON YOUR MIND ?"
                            },
                            CreateDividerLine(100)
                        }
                    }
                }
            };

            // ItemTemplate is read from the page's Resources under "TheTemplate". That entry must
            // already exist when BuildPage reaches this point, or the indexer throws. The strip
            // scrolls sideways and starts hidden.
            Category = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 250,
                IsVisible = false,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = (DataTemplate)Resources["TheTemplate"]
            };

            // thead has no initial text. It uses the bold font resource and the darkest
            // filter-button orange.
            thead = new Label
            {
                TextColor = Color.FromHex("#FF9818"),
                FontSize = 14,
                FontFamily = FontResource("BoldFont"),
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            return new StackLayout
            {
                Children =
                {
                    LV,
                    avail,
                    CreateSeparator(),
                    Category,
                    CreateSeparator(),
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = { CreateDividerLine(60), thead, CreateDividerLine(60) }
                    }
                }
            };
        }

        /// <summary>
        /// Draws a gray horizontal line from x=100 back to x=0 at y=0. The width argument only sets
        /// the requested layout width, for example 100 beside the heading and 60 beside thead.
        /// </summary>
        private static Xamarin.Forms.Shapes.Line CreateDividerLine(double width)
        {
            return new Xamarin.Forms.Shapes.Line
            {
                WidthRequest = width,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                X1 = 100,
                Y1 = 0,
                X2 = 0,
                Y2 = 0,
                Stroke = new SolidColorBrush(Color.Gray)
            };
        }

        /// <summary>
        /// One-unit-high light-gray bar stretched across the available width, used between the
        /// carousel area and the category strip.
        /// </summary>
        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                HeightRequest = 1,
                Background = new SolidColorBrush(Color.FromHex("#d9d9d9")),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Builds the bottom stack of order-status panel, cart summary bar and menu frame. Both the
        /// order panel container and the cart bar start hidden.
        /// </summary>
        private View CreateBottomArea()
        {
            dustatus = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold
            };
            dumessage = new Label { FontSize = 15 };

            // CornerRadius(25, 25, 0, 0) rounds only the top-left and top-right corners, so the
            // panel reads as a tab rising from the menu below. Order-image copies sit on both
            // sides of dustatus and dumessage.
            var orderPanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 60,
                CornerRadius = new CornerRadius(25, 25, 0, 0),
                BackgroundColor = Color.FromHex("#FFEBEB"),
                Padding = new Thickness(0),
                Margin = new Thickness(2, 0, 2, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Image { Source = "ordercomp.png", HeightRequest = 80 },
                        new StackLayout
                        {
                            Margin = new Thickness(5, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children = { dustatus, dumessage }
                        },
                        new Image { Source = "ordercomp.png", HeightRequest = 80 }
                    }
                }
            };
            var trackTap = new TapGestureRecognizer();
            // Tapping anywhere on the order panel raises TapGestureRecognizer_Tapped_5.
            trackTap.Tapped += TapGestureRecognizer_Tapped_5;
            orderPanel.GestureRecognizers.Add(trackTap);

            orddet = new StackLayout
            {
                IsVisible = false,
                Children = { orderPanel }
            };

            // Hidden bold label placed first in the cart bar, left of the "View Cart" row.
            resturent = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.OrangeRed,
                IsVisible = false
            };

            // cartitem starts empty and sits just before itemsadd, so whatever is written into it
            // reads immediately ahead of " Item added". The leading space in itemsadd separates
            // the two.
            cartitem = new Label
            {
                Text = "",
                FontFamily = FontResource("NormalFont"),
                FontSize = 17,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.OrangeRed
            };

            itemsadd = new Label
            {
                Text = " Item added",
                FontSize = 17,
                FontFamily = FontResource("NormalFont"),
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.OrangeRed
            };

            var cartRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Label
                    {
                        // Trailing spaces keep this label visually apart from the cartitem text
                        // that follows.
                        Text = "View Cart >  ",
                        FontSize = 17,
                        FontFamily = FontResource("NormalFont"),
                        HorizontalTextAlignment = TextAlignment.Start,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = Color.OrangeRed
                    },
                    cartitem,
                    itemsadd
                }
            };
            var cartTap = new TapGestureRecognizer();
            // A tap on the "View Cart" row, including its count and suffix labels, raises
            // TapGestureRecognizer_Tapped_1.
            cartTap.Tapped += TapGestureRecognizer_Tapped_1;
            cartRow.GestureRecognizers.Add(cartTap);

            var deleteImage = new Image
            {
                Source = "delete.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 20
            };
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += TapGestureRecognizer_Tapped_4;
            // The delete icon has its own recognizer raising TapGestureRecognizer_Tapped_4,
            // separate from the cart row's tap.
            deleteImage.GestureRecognizers.Add(deleteTap);

            botframe = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 10, 0),
                Children = { resturent, cartRow, deleteImage }
            };

            // Cart summary bar with the same rounded-top shape as the order panel but a different
            // tint. It starts hidden with botframe as its content.
            cotsumframe = new Xamarin.Forms.PancakeView.PancakeView
            {
                HeightRequest = 60,
                CornerRadius = new CornerRadius(25, 25, 0, 0),
                BackgroundColor = Color.FromHex("#FFE2D8"),
                Padding = new Thickness(0),
                Margin = new Thickness(2, 0, 2, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                Content = botframe
            };

            // Each of the three menu buttons gets its own click handler. They share the size and
            // transparent background set by CreateMenuButton.
            Foodbutton = CreateMenuButton("foodicon.png");
            Foodbutton.Clicked += Foodbutton_Clicked;
            Meatbutton = CreateMenuButton("meaticon.png");
            Meatbutton.Clicked += Meatbutton_Clicked;
            Store = CreateMenuButton("storeicon.png");
            Store.Clicked += Store_Clicked;

            var menuFrame = new Frame
            {
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.FromHex("#FF4E4E"),
                Padding = new Thickness(2),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { Foodbutton, Meatbutton, Store }
                }
            };

            // VerticalOptions End keeps this stack at the bottom of dis1. Hidden children take no
            // space, so the menu frame sits lowest and anything made visible stacks above it.
            return new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Children = { orddet, cotsumframe, menuFrame }
            };
        }

        /// <summary>
        /// Builds a transparent 80-unit-wide icon button that expands to share the menu row with
        /// its siblings.
        /// </summary>
        private static ImageButton CreateMenuButton(string icon)
        {
            return new ImageButton
            {
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = icon,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
        }

        /// <summary>
        /// Looks up a font family name in the application-wide resources. Application.Current must
        /// be set, the key must exist or the dictionary indexer throws, and the value must be a
        /// string or the cast throws.
        /// </summary>
        private static string FontResource(string key)
        {
            return (string)Application.Current.Resources[key];
        }
    }

  
}
