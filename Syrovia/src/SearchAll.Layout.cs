/*
 * Builds the whole search page in code: a custom title bar with a back image, a fixed search box,
 * four tappable recent-search tiles in a two-by-two grid, horizontal strips of popular cuisines
 * and grocery stores, and a results list. BuildPage creates the views, keeps the ones the rest of
 * the class needs in fields, and wires events to the class's handlers. The search box raises
 * SearchBar_TextChanged, every tile raises TapGestureRecognizer_Tapped, and the back image raises
 * Button_Clicked_1. The collections get item templates here but no ItemsSource, so their items
 * must be supplied later through the food, meat, stores and LV fields. These fields stay null
 * until BuildPage runs, so any code reading them must run after it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class SearchAll : ContentPage
    {
        /// <summary>
        /// Horizontal row used as the navigation title view, holding the back image and the prompt
        /// label.
        /// </summary>
        private StackLayout restdis;
        private SearchBar searchdet;
        /// <summary>
        /// Wraps the recent-searches heading and the tile grid, so the whole block is reachable as
        /// one view.
        /// </summary>
        private StackLayout recdet;
        /// <summary>
        /// Each tile is a Frame around a StackLayout of three labels: the shown search text and the
        /// hidden searchtype and regid labels, whose text can be set and read without being
        /// displayed.
        /// </summary>
        private Frame search1;
        private Label recentsearch1;
        private Label searchtype1;
        private Label regid1;
        private Frame search2;
        private Label recentsearch2;
        private Label searchtype2;
        private Label regid2;
        private Frame search3;
        private Label recentsearch3;
        private Label searchtype3;
        private Label regid3;
        private Frame search4;
        private Label recentsearch4;
        private Label searchtype4;
        private Label regid4;
        /// <summary>
        /// Heading row for the cuisine strips; it covers both food and meat, which follow it.
        /// </summary>
        private StackLayout popcusine;
        private CollectionView food;
        private CollectionView meat;
        private StackLayout popgrocery;
        private CollectionView stores;
        /// <summary>
        /// Results list. Unlike the strips, it uses the default vertical layout and has no fixed
        /// height.
        /// </summary>
        private CollectionView LV;

        private void BuildPage()
        {
            // The title view supplies its own back image, so the default back button is hidden;
            // without this both would appear.
            NavigationPage.SetHasBackButton(this, false);

            // Title bar with back arrow
            var backTap = new TapGestureRecognizer();
            // An Image has no click event, so a TapGestureRecognizer makes it tappable and routes
            // the tap to Button_Clicked_1.
            backTap.Tapped += Button_Clicked_1;
            var backImage = new Image
            {
                Source = "back.png",
                Margin = new Thickness(3, 0, 10, 0),
                WidthRequest = 30
            };
            backImage.GestureRecognizers.Add(backTap);

            restdis = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            restdis.Children.Add(backImage);
            restdis.Children.Add(new Label { Text = "Search for dishes, restaurants, stores, groceries" });
            // Replaces the navigation bar's title area with the row above; this only shows when
            // the page is hosted in a NavigationPage.
            NavigationPage.SetTitleView(this, restdis);

            // Search bar
            searchdet = new SearchBar();
            // TextChanged fires on every edit, including when the text is cleared to empty.
            searchdet.TextChanged += SearchBar_TextChanged;
            var searchFrame = new Frame
            {
                BorderColor = Color.Silver,
                CornerRadius = 5,
                Padding = new Thickness(2),
                Content = searchdet
            };
            var searchLayout = new StackLayout { Margin = new Thickness(0, 5, 0, 15) };
            searchLayout.Children.Add(searchFrame);

            // Recent searches
            var recentTitle = new Label
            {
                FontSize = 15,
                FontAttributes = FontAttributes.Italic,
                Margin = new Thickness(10),
                Text = "R E C E N T  S E A R C H E S :"
            };

            // Text is parsed as HTML. This first tile centres its text inside the label, while
            // tiles 2 to 4 centre the label itself with CenterAndExpand. Also, searchtype1 and
            // regid1 leave FontSize unset, so the first tile can look slightly different from the
            // others.
            recentsearch1 = new Label
            {
                StyleId = "recentsearch",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextType = TextType.Html
            };
            searchtype1 = new Label
            {
                StyleId = "searchtype",
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            regid1 = new Label
            {
                StyleId = "regid",
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            // Each tile gets its own recognizer, but all four share one handler. The sender is the
            // tapped StackLayout, so the handler has to work from that layout's children. StyleId
            // cannot tell tiles apart, because the same three StyleId values repeat in every tile.
            var recentTap1 = new TapGestureRecognizer();
            recentTap1.Tapped += TapGestureRecognizer_Tapped;
            var recentLayout1 = new StackLayout();
            // The recognizer sits on the inner layout, not on the Frame, so taps on the Frame's
            // 15-unit padding around it are not caught.
            recentLayout1.GestureRecognizers.Add(recentTap1);
            recentLayout1.Children.Add(recentsearch1);
            recentLayout1.Children.Add(searchtype1);
            recentLayout1.Children.Add(regid1);
            // CornerRadius 30 rounds the tile into a pill shape. FillAndExpand makes the two tiles
            // in a row split the row's width.
            search1 = new Frame
            {
                CornerRadius = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15),
                BorderColor = Color.Gray,
                Content = recentLayout1
            };

            recentsearch2 = new Label
            {
                StyleId = "recentsearch",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html
            };
            searchtype2 = new Label
            {
                StyleId = "searchtype",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            regid2 = new Label
            {
                StyleId = "regid",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            var recentTap2 = new TapGestureRecognizer();
            recentTap2.Tapped += TapGestureRecognizer_Tapped;
            var recentLayout2 = new StackLayout();
            recentLayout2.GestureRecognizers.Add(recentTap2);
            recentLayout2.Children.Add(recentsearch2);
            recentLayout2.Children.Add(searchtype2);
            recentLayout2.Children.Add(regid2);
            search2 = new Frame
            {
                CornerRadius = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15),
                BorderColor = Color.Gray,
                Content = recentLayout2
            };

            // Tiles 1 and 2 form the top row; tiles 3 and 4 form the bottom row built below.
            var firstRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            firstRow.Children.Add(search1);
            firstRow.Children.Add(search2);

            recentsearch3 = new Label
            {
                StyleId = "recentsearch",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html
            };
            searchtype3 = new Label
            {
                StyleId = "searchtype",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            regid3 = new Label
            {
                StyleId = "regid",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            var recentTap3 = new TapGestureRecognizer();
            recentTap3.Tapped += TapGestureRecognizer_Tapped;
            var recentLayout3 = new StackLayout();
            recentLayout3.GestureRecognizers.Add(recentTap3);
            recentLayout3.Children.Add(recentsearch3);
            recentLayout3.Children.Add(searchtype3);
            recentLayout3.Children.Add(regid3);
            search3 = new Frame
            {
                CornerRadius = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15),
                BorderColor = Color.Gray,
                Content = recentLayout3
            };

            recentsearch4 = new Label
            {
                StyleId = "recentsearch",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html
            };
            searchtype4 = new Label
            {
                StyleId = "searchtype",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            regid4 = new Label
            {
                StyleId = "regid",
                FontSize = 14,
                FontFamily = "Montserrat",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextType = TextType.Html,
                IsVisible = false
            };
            var recentTap4 = new TapGestureRecognizer();
            recentTap4.Tapped += TapGestureRecognizer_Tapped;
            var recentLayout4 = new StackLayout();
            recentLayout4.GestureRecognizers.Add(recentTap4);
            recentLayout4.Children.Add(recentsearch4);
            recentLayout4.Children.Add(searchtype4);
            recentLayout4.Children.Add(regid4);
            search4 = new Frame
            {
                CornerRadius = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15),
                BorderColor = Color.Gray,
                Content = recentLayout4
            };

            var secondRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            secondRow.Children.Add(search3);
            secondRow.Children.Add(search4);

            // Stacks the two rows vertically to complete the two-by-two grid.
            var recentRows = new StackLayout { Orientation = StackOrientation.Vertical };
            recentRows.Children.Add(firstRow);
            recentRows.Children.Add(secondRow);

            var recentOuter = new StackLayout { Orientation = StackOrientation.Vertical };
            recentOuter.Children.Add(recentRows);

            // Heading first, then the grid, so the title reads above the tiles.
            recdet = new StackLayout();
            recdet.Children.Add(recentTitle);
            recdet.Children.Add(recentOuter);

            var content = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            content.Children.Add(recdet);
            // Grey 10-unit BoxView used as a section divider; the same divider follows the food
            // and meat strips.
            content.Children.Add(new BoxView { HeightRequest = 10, BackgroundColor = Color.FromHex("#EAEAEA") });

            // Popular cuisines
            popcusine = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15, 20, 0, 0)
            };
            popcusine.Children.Add(new Label { Text = "P O P U L A R  ", FontAttributes = FontAttributes.Bold });
            popcusine.Children.Add(new Label { Text = "C U I S I N E S", TextColor = Color.OrangeRed, FontAttributes = FontAttributes.Bold });
            content.Children.Add(popcusine);

            // Cuisine strip. SelectionMode.None means tapping an item does not select it.
            // HeightRequest 110 fixes the strip's height while items scroll sideways. Its template
            // comes from CategoryItemTemplate().
            food = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 110,
                Margin = new Thickness(15, 20, 0, 0),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = CategoryItemTemplate()
            };
            content.Children.Add(food);
            content.Children.Add(new BoxView { HeightRequest = 10, BackgroundColor = Color.FromHex("#EAEAEA") });

            // The template is looked up by key in this page's Resources. If "MeatTemplate" is
            // absent the indexer throws, and the cast fails if the value is not a DataTemplate. So
            // that resource must already be registered before BuildPage runs.
            meat = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 110,
                Margin = new Thickness(15, 20, 0, 0),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = (DataTemplate)Resources["MeatTemplate"]
            };
            content.Children.Add(meat);
            content.Children.Add(new BoxView { HeightRequest = 10, BackgroundColor = Color.FromHex("#EAEAEA") });

            // Popular grocery stores
            popgrocery = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(15, 20, 0, 0)
            };
            popgrocery.Children.Add(new Label { Text = "P O P U L A R  I N  ", FontAttributes = FontAttributes.Bold });
            popgrocery.Children.Add(new Label { Text = "G R O C E R Y", TextColor = Color.OrangeRed, FontAttributes = FontAttributes.Bold });
            content.Children.Add(popgrocery);

            // Same strip settings as food, but each item is built by CreateCategoryPairTemplate().
            stores = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 110,
                Margin = new Thickness(15, 20, 0, 0),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = CreateCategoryPairTemplate()
            };
            content.Children.Add(stores);

            // Items are rendered by CreateSearchResultTemplate(). The list is added last, so
            // results appear below every strip inside the same scroll area.
            LV = new CollectionView
            {
                ItemTemplate = CreateSearchResultTemplate()
            };
            content.Children.Add(LV);

            // Only the content below the search box scrolls. The search box sits outside this
            // ScrollView, so it stays fixed at the top.
            var scroll = new ScrollView { Content = content };

            var root = new StackLayout
            {
                Margin = new Thickness(15, 0, 10, 0),
                BackgroundColor = Color.White
            };
            // Order matters: the search box goes first so it stays above the scrolling area.
            root.Children.Add(searchLayout);
            root.Children.Add(scroll);

            // Assigning Content last hands the finished tree to the page in one step; nothing is
            // shown before this line.
            Content = root;
        }
    }
}
