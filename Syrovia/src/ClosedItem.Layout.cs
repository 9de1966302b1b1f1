/*
 * Builds the page's view tree in code: a title-bar search, a restaurant details card with a closed
 * notice as the list header, the item list, and a hidden cart summary bar. The fields keep
 * references to the controls after construction.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Essentials;
using Plugin.DeviceInfo;
using Newtonsoft.Json;
using FFImageLoading;

namespace Syrovia
{
    public partial class ClosedItem : ContentPage
    {
        private Frame itemsearchframe;
        private SearchBar searchwtrestm;
        private CollectionView itemsview;
        private Label restname;
        private Label rating;
        private Label keyword;
        private Label location;
        private Label distance;
        private Label delchgs;
        private Frame advbook;
        private Label nextbookdate;
        /// <summary>
        /// Starts hidden and holds the cart count, view-cart and delete taps.
        /// </summary>
        private Frame cotsumframe;
        private StackLayout botframe;
        private Label resturent;
        private Label cartitem;
        private Label itemsadd;
        private Label UserID;
        private Label regid;

        public ClosedItem()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "InvertedBoolConverter", new Xamarin.CommunityToolkit.Converters.InvertedBoolConverter() }
            };
            NavigationPage.SetHasBackButton(this, false);

            // Title bar: back button and search within the restaurant
            var backButton = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += Button_Clicked_1;
            backButton.GestureRecognizers.Add(backTap);
            backButton.Children.Add(new Image
            {
                Source = ImageSource.FromFile("backnew.png"),
                WidthRequest = 10,
                HeightRequest = 15
            });

            searchwtrestm = new SearchBar
            {
                Placeholder = "Search with in the restaurant",
                TextColor = Color.Black
            };
            searchwtrestm.TextChanged += SearchBar_TextChanged;

            var searchRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            searchRow.Children.Add(backButton);
            searchRow.Children.Add(searchwtrestm);

            itemsearchframe = new Frame
            {
                BorderColor = Color.FromHex("#d9d9d9"),
                CornerRadius = 5f,
                HeightRequest = 40,
                Margin = new Thickness(5, 5, 5, 5),
                Padding = new Thickness(5),
                Content = searchRow
            };

            var titleLayout = new StackLayout();
            titleLayout.Children.Add(itemsearchframe);
            NavigationPage.SetTitleView(this, titleLayout);

            // Restaurant details card
            restname = new Label
            {
                FontSize = 22,
                FontFamily = (string)Application.Current.Resources["BoldFont"]
            };

            rating = new Label
            {
                FontSize = 15,
                FontFamily = "Montserrat"
            };

            var ratingRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            ratingRow.Children.Add(new Image { Source = ImageSource.FromFile("rating.png") });
            ratingRow.Children.Add(rating);

            var nameRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            nameRow.Children.Add(restname);
            nameRow.Children.Add(ratingRow);

            keyword = new Label
            {
                FontSize = 16,
                FontFamily = (string)Application.Current.Resources["NormalFont"]
            };

            location = new Label
            {
                FontSize = 16,
                FontFamily = (string)Application.Current.Resources["NormalFont"]
            };

            var separator = new Xamarin.Forms.Shapes.Line
            {
                WidthRequest = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                X1 = 300,
                Y1 = 0,
                X2 = 0,
                Y2 = 0,
                Stroke = new SolidColorBrush(Color.Gray)
            };

            distance = new Label
            {
                FontSize = 16,
                FontFamily = (string)Application.Current.Resources["NormalFont"]
            };

            delchgs = new Label
            {
                FontSize = 16,
                FontFamily = (string)Application.Current.Resources["NormalFont"]
            };

            var deliveryRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            deliveryRow.Children.Add(distance);
            deliveryRow.Children.Add(delchgs);

            nextbookdate = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.End
            };

            var advanceRow = new StackLayout
            {
                Margin = new Thickness(-20, 0, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            advanceRow.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.OrangeRed,
                Text = "Advance Booking : Delivery Date -"
            });
            advanceRow.Children.Add(nextbookdate);

            advbook = new Frame
            {
                IsVisible = false,
                Content = advanceRow
            };

            var detailsLayout = new StackLayout { Margin = new Thickness(15, 5, 0, 0) };
            detailsLayout.Children.Add(nameRow);
            detailsLayout.Children.Add(keyword);
            detailsLayout.Children.Add(location);
            detailsLayout.Children.Add(separator);
            detailsLayout.Children.Add(deliveryRow);
            detailsLayout.Children.Add(advbook);

            var detailsCard = new Xamarin.Forms.PancakeView.PancakeView
            {
                CornerRadius = new CornerRadius(20),
                BackgroundColor = Color.White,
                Padding = new Thickness(20),
                Margin = new Thickness(5, 15, 2, 15),
                HeightRequest = 190,
                Shadow = new Xamarin.Forms.PancakeView.DropShadow
                {
                    Color = Color.Black,
                    Offset = new Point(10, 10),
                    BlurRadius = 2f
                },
                Content = detailsLayout
            };

            var closedFrame = new Frame
            {
                CornerRadius = 5f,
                Margin = new Thickness(5, 5, 3, 5),
                Padding = new Thickness(5),
                StyleId = "itemsearchframe",
                BorderColor = Color.Silver,
                Content = new Image
                {
                    Source = ImageSource.FromFile("weareclosed.png"),
                    WidthRequest = 100,
                    HeightRequest = 100
                }
            };

            var headerLayout = new StackLayout();
            headerLayout.Children.Add(detailsCard);
            headerLayout.Children.Add(new BoxView
            {
                HeightRequest = 1,
                Background = new SolidColorBrush(Color.FromHex("#d9d9d9")),
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            headerLayout.Children.Add(closedFrame);

            // Item list
            itemsview = new CollectionView
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Header = headerLayout
            };

            var itemsLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };

            var pageLayout = new StackLayout { BackgroundColor = Color.White };

            var itemTemplateLoader = new ItemTemplateLoader();
            itemTemplateLoader.root = this;
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, itemsview, itemsLayout, pageLayout, this };
            itemsview.ItemTemplate = itemTemplate;

            itemsLayout.Children.Add(itemsview);
            pageLayout.Children.Add(itemsLayout);

            // Cart summary bar
            resturent = new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(20, 0, 0, 0),
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                IsVisible = false
            };

            cartitem = new Label
            {
                Text = "",
                FontFamily = (string)Application.Current.Resources["NormalFont"],
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.White
            };

            itemsadd = new Label
            {
                Text = " Item added",
                FontSize = 15,
                FontFamily = (string)Application.Current.Resources["NormalFont"],
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };

            var cartCountRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            cartCountRow.Children.Add(cartitem);
            cartCountRow.Children.Add(itemsadd);

            var viewCart = new Label
            {
                Text = "View Cart >  ",
                FontSize = 15,
                FontFamily = (string)Application.Current.Resources["NormalFont"],
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            var viewCartTap = new TapGestureRecognizer();
            viewCartTap.Tapped += TapGestureRecognizer_Tapped_1;
            viewCart.GestureRecognizers.Add(viewCartTap);

            var deleteImage = new Image
            {
                Source = ImageSource.FromFile("delete.png"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 20
            };
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += TapGestureRecognizer_Tapped_4;
            deleteImage.GestureRecognizers.Add(deleteTap);

            UserID = new Label { IsVisible = false };
            regid = new Label { IsVisible = false };

            botframe = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal
            };
            botframe.Children.Add(resturent);
            botframe.Children.Add(cartCountRow);
            botframe.Children.Add(viewCart);
            botframe.Children.Add(deleteImage);
            botframe.Children.Add(UserID);
            botframe.Children.Add(regid);

            cotsumframe = new Frame
            {
                Padding = new Thickness(20),
                CornerRadius = 10f,
                Margin = new Thickness(5, 0, 10, 5),
                BorderColor = Color.Silver,
                IsVisible = false,
                BackgroundColor = Color.FromHex("#FD6102"),
                Content = botframe
            };

            pageLayout.Children.Add(cotsumframe);
            Content = pageLayout;
        }
    }
}
