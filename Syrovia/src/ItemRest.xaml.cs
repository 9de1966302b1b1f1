/*
 * Builds a page of restaurant search results, one card per restaurant with a row of its items that
 * scrolls sideways, and lets the user add items to a cart and change how many they want. The
 * constructor stores the user and location values and starts addrec. addrec fetches restaurants
 * and items from the REST service, groups the items by restaurant id and builds the card views in
 * code. Tap handlers on those views find their item by walking up a fixed parent chain to the grid
 * and reading hidden labels by StyleId, then call the cart endpoints. getcartsum refreshes the
 * cart summary bars and writes the cart's restaurant id into the regid label. The add paths
 * compare that label with the item's restaurant to decide whether to ask before replacing the
 * cart.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemRest : ContentPage
    {
        /// <summary>
        /// Base address for every endpoint on this page; each call appends an endpoint name and a
        /// query string built by plain concatenation, so only values passed through
        /// Uri.EscapeDataString are encoded.
        /// </summary>
        private const string ApiBase = "http://food-api.example:42143/items/";

        /// <summary>
        /// Filter type passed on to ItemsNew and the recent-search endpoint. The constructor sets
        /// it to "Rest", and Cat_SelectionChanged records a recent search only while it still holds
        /// that value.
        /// </summary>
        public string filtypeh { get; set; }
        /// <summary>
        /// User name for the session. The add-to-cart paths send the user to LoginPage instead of
        /// ordering when it is empty, and the constructor loads the cart summary only when it is
        /// present.
        /// </summary>
        public string UserIDH { get; set; }
        /// <summary>
        /// Latitude and longitude as strings, forwarded unchanged into the search queries and to
        /// each page opened from here. Many navigation calls invoke ToString on them, so they must
        /// not be null when those run.
        /// </summary>
        public string lath { get; set; }
        /// <summary>
        /// Category value sent with the restaurant search and the cart summary query and passed on
        /// to the other pages.
        /// </summary>
        public string mcategoryh { get; set; }
        public string longth { get; set; }
        /// <summary>
        /// Restaurant id used by inc_Clicked, desc_Clicked, Add_Clicked, addtocart and the cart
        /// navigation. The item views built in addrec carry their own restaurant id in a hidden
        /// label instead.
        /// </summary>
        public string regidh { get; set; }

        public ObservableCollection<Getcategory> Seasonlist { get; set; } = new ObservableCollection<Getcategory>();

        public List<ItemGroup> ItemGroups { get; private set; } = new List<ItemGroup>();

        /// <summary>
        /// Every item returned by the item search in addrec, for all restaurants at once; addrec
        /// slices it per restaurant into itemlistfilt.
        /// </summary>
        private List<Getitemlsitsearch> itemlist = new List<Getitemlsitsearch>();
        /// <summary>
        /// Reassigned once for each restaurant while the cards are built, so after addrec finishes
        /// it holds only the items of the last restaurant.
        /// </summary>
        private List<Getitemlsitsearch> itemlistfilt = new List<Getitemlsitsearch>();

        public List<Getrestsearchgroup> getiteminfo { get; private set; } = new List<Getrestsearchgroup>();

        /// <summary>
        /// The user and location fields are assigned before addrec is called. addrec builds its
        /// first request URL synchronously, before its first await, from UserIDH, lath, longth and
        /// mcategoryh. addrec is async void, so the constructor carries on as soon as that request
        /// is in flight. filtypeh is set afterwards but before any tap handler created by addrec
        /// can run.
        /// </summary>
        public ItemRest(string uname, string item, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            // The loading indicator stays up until addrec has finished building the cards. If
            // addrec fails, it is left showing behind the error alert.
            loadimg.IsVisible = true;
            addrec(item);
            filtypeh = "Rest";
            // The cart summary is requested only for a non-empty user name, so an anonymous visit
            // keeps the summary bars in their initial state.
            if (!string.IsNullOrEmpty(UserIDH) && UserIDH != "")
            {
                getcartsum(UserIDH);
            }
        }

        /// <summary>
        /// The hardware back button pushes a fresh MainPage with the same user, location and
        /// category instead of popping. Returning true stops the default back navigation. The push
        /// is not awaited because this override must return synchronously.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            return true;
        }

        /// <summary>
        /// Button handler that leads to the same MainPage as the hardware back override.
        /// </summary>
        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
        }

        /// <summary>
        /// Runs the search for item and builds the result UI. The restaurant query runs first; a
        /// null or empty answer opens NARest and no cards are built. Otherwise the item query runs,
        /// and one card per restaurant is appended to each child of testanimals whose StyleId
        /// starts with "mainstack". Because the method is async void, callers cannot await it or
        /// observe its exceptions; any failure is caught at the end and shown as an alert.
        /// </summary>
        public async void addrec(string item)
        {
            // This one HttpClient serves both search requests. Every tap handler created below
            // also captures it, so those handlers keep using it after addrec has returned.
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                // The search term and user name are escaped: with item "veg roll" the query
                // carries searchval=veg%20roll. Latitude, longitude and category are appended as
                // they are, and a null user name is sent as an empty value.
                string json = await client.GetStringAsync(ApiBase + "getrestsearch?searchval=" + Uri.EscapeDataString(item) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&lat=" + lath + "&longt=" + longth + "&mcategory=" + mcategoryh);
                List<Getrestsearch> restaurants = JsonConvert.DeserializeObject<List<Getrestsearch>>(json);
                // A JSON null body deserializes to null, and it is handled the same way as an
                // empty list: both mean no results.
                if (restaurants == null || restaurants.Count == 0)
                {
                    // After NARest is pushed, execution still falls through to hide the loader and
                    // show dis1 further down.
                    await Navigation.PushAsync(new NARest(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                }
                else
                {
                    // Items for all matching restaurants arrive in one list, and each item's regid
                    // ties it to its restaurant. Unlike the restaurant query above, this query has
                    // no mcategory parameter.
                    itemlist = JsonConvert.DeserializeObject<List<Getitemlsitsearch>>(await client.GetStringAsync(ApiBase + "getitemlsitsearch?searchval=" + Uri.EscapeDataString(item) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&lat=" + lath + "&longt=" + longth));
                    // Holds the current restaurant's id as text. It is written into each item's
                    // hidden "regid" label so the tap handlers can tell which restaurant an item
                    // belongs to.
                    string restregid = "";
                    foreach (View child in testanimals.Children)
                    {
                        // Every StackLayout child of testanimals needs a StyleId here, because
                        // StartsWith on a null StyleId throws. If several children match the
                        // prefix, each one gets its own full set of cards.
                        if (child is StackLayout mainstack && mainstack.StyleId.StartsWith("mainstack"))
                        {
                            // Cards are appended in the order the restaurant search returned them.
                            for (int i = 0; i < restaurants.Count; i++)
                            {
                                // Each card holds a vertical layout made of a header (name, rating
                                // row, offer), a grey separator, and a sideways-scrolling row of
                                // item frames.
                                Xamarin.Forms.PancakeView.PancakeView card = new Xamarin.Forms.PancakeView.PancakeView
                                {
                                    CornerRadius = 20,
                                    BackgroundColor = Color.White,
                                    Padding = 0,
                                    Margin = new Thickness(0, 5, 0, 5)
                                };
                                StackLayout cardLayout = new StackLayout
                                {
                                    StyleId = "restdetinfo",
                                    Orientation = StackOrientation.Vertical,
                                    HorizontalOptions = LayoutOptions.FillAndExpand
                                };
                                StackLayout header = new StackLayout
                                {
                                    StyleId = "restdetinfo",
                                    Orientation = StackOrientation.Vertical,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Margin = new Thickness(10, 10, 20, 10)
                                };
                                Label nameLabel = new Label
                                {
                                    Text = restaurants[i].entityname,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    FontSize = 24,
                                    FontAttributes = FontAttributes.Bold
                                };
                                // From left to right the row holds the rating icon, the rating
                                // text, a dot, and the display distance in a fixed 100-unit width.
                                StackLayout ratingRow = new StackLayout
                                {
                                    StyleId = "restdetinfo",
                                    Orientation = StackOrientation.Horizontal,
                                    HorizontalOptions = LayoutOptions.FillAndExpand
                                };
                                Image ratingImage = new Image
                                {
                                    Source = "rating.png",
                                    WidthRequest = 30,
                                    HeightRequest = 30,
                                    HorizontalOptions = LayoutOptions.End
                                };
                                Label ratingLabel = new Label
                                {
                                    Text = restaurants[i].rating,
                                    HorizontalOptions = LayoutOptions.End,
                                    FontSize = 20,
                                    FontAttributes = FontAttributes.Bold
                                };
                                Label dotLabel = new Label
                                {
                                    Text = ".",
                                    HorizontalOptions = LayoutOptions.End,
                                    FontSize = 20,
                                    FontAttributes = FontAttributes.Bold
                                };
                                Label distanceLabel = new Label
                                {
                                    Text = restaurants[i].dispdistn,
                                    HorizontalOptions = LayoutOptions.End,
                                    FontSize = 20,
                                    FontAttributes = FontAttributes.Bold,
                                    WidthRequest = 100
                                };
                                ratingRow.Children.Add(ratingImage);
                                ratingRow.Children.Add(ratingLabel);
                                ratingRow.Children.Add(dotLabel);
                                ratingRow.Children.Add(distanceLabel);
                                // The offer text is shown as returned, under the rating row; a
                                // null offer leaves the label empty.
                                Label offerLabel = new Label
                                {
                                    Text = restaurants[i].offer,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    FontSize = 16
                                };
                                header.Children.Add(nameLabel);
                                header.Children.Add(ratingRow);
                                header.Children.Add(offerLabel);
                                BoxView separator = new BoxView
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    BackgroundColor = Color.FromHex("#d9d9d9"),
                                    HeightRequest = 2
                                };
                                // Scrolling sideways lets any number of items sit next to each
                                // other inside the row's fixed height of 170 units.
                                ScrollView itemsScroll = new ScrollView { Orientation = ScrollOrientation.Horizontal };
                                StackLayout itemsRow = new StackLayout
                                {
                                    StyleId = "child",
                                    Orientation = StackOrientation.Horizontal,
                                    HeightRequest = 170,
                                    Margin = new Thickness(10, 10, 20, 10)
                                };
                                restregid = restaurants[i].regid.ToString();
                                // ToList runs the filter at once, so the lambda reads
                                // restaurants[i] with the current value of i; a deferred query
                                // would see the loop variable after it had moved on. Items whose
                                // regid matches no restaurant are never shown.
                                itemlistfilt = itemlist.Where(x => x.regid == restaurants[i].regid).ToList();
                                for (int j = 0; j < itemlistfilt.Count; j++)
                                {
                                    // Each item is built as: item frame, then a vertical layout
                                    // (separator line, then a two-column grid). Column 0 holds
                                    // image stack, image frame, viewLayout, and inside that
                                    // viewControls with the button stack. Column 1 holds the
                                    // "itemdet" details layout. The tap handlers depend on exactly
                                    // this nesting.
                                    Getitemlsitsearch product = itemlistfilt[j];
                                    Frame itemFrame = new Frame
                                    {
                                        StyleId = "childfram",
                                        CornerRadius = 10,
                                        BorderColor = Color.FromHex("#d9d9d9"),
                                        Padding = 10,
                                        VerticalOptions = LayoutOptions.Center
                                    };
                                    StackLayout itemLayout = new StackLayout
                                    {
                                        StyleId = "itemdetinfo",
                                        Orientation = StackOrientation.Vertical,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalOptions = LayoutOptions.Center
                                    };
                                    // Two columns: the image gets a fixed 120 units and the star
                                    // column gives the rest of the width to the details.
                                    Grid grid = new Grid();
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });
                                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                    StackLayout imageStack = new StackLayout
                                    {
                                        StyleId = "imagedet",
                                        Orientation = StackOrientation.Vertical
                                    };
                                    Frame imageFrame = new Frame
                                    {
                                        BackgroundColor = Color.Transparent,
                                        Padding = 0,
                                        Margin = new Thickness(10, 0, 0, 0)
                                    };
                                    // viewLayout overlays the picture frame and the button
                                    // controls, so the buttons can sit over the lower part of the
                                    // image.
                                    AbsoluteLayout viewLayout = new AbsoluteLayout { StyleId = "ViewLayout" };
                                    Frame pictureFrame = new Frame
                                    {
                                        BackgroundColor = Color.Transparent,
                                        Padding = 0,
                                        HeightRequest = 130,
                                        BorderColor = Color.Silver,
                                        CornerRadius = 5
                                    };
                                    // AutomationId carries the item's restaurant id, not the item
                                    // code.
                                    Image itemImage = new Image
                                    {
                                        StyleId = "ItemImage",
                                        AutomationId = product.regid.ToString(),
                                        Source = product.img1,
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        Aspect = Aspect.AspectFill,
                                        HeightRequest = 120,
                                        WidthRequest = 120
                                    };
                                    pictureFrame.Content = itemImage;
                                    AbsoluteLayout viewControls = new AbsoluteLayout
                                    {
                                        StyleId = "ViewControls",
                                        BackgroundColor = Color.Transparent,
                                        Margin = new Thickness(10, 10, 10, 10)
                                    };
                                    // The All flag makes these bounds proportional. With height
                                    // 0.5 and y 1.4, the top works out to (1 - 0.5) x 1.4 = 0.7 of
                                    // the picture area's height. The controls therefore span from
                                    // 0.7 to 1.2 and hang over the lower edge of the picture.
                                    AbsoluteLayout.SetLayoutBounds(viewControls, new Rectangle(0.6, 1.4, 1, 0.5));
                                    AbsoluteLayout.SetLayoutFlags(viewControls, AbsoluteLayoutFlags.All);
                                    StackLayout buttonStack = new StackLayout
                                    {
                                        StyleId = "addbutstack",
                                        Orientation = StackOrientation.Vertical,
                                        HeightRequest = 30
                                    };
                                    // Also proportional. Width 1.2 with x 0.35 gives a left edge
                                    // of (1 - 1.2) x 0.35 = -0.07 of the controls' width, so the
                                    // button stack spills slightly past both sides. Height 1 with
                                    // y 1 gives a top of 0.
                                    AbsoluteLayout.SetLayoutBounds(buttonStack, new Rectangle(0.35, 1, 1.2, 1));
                                    AbsoluteLayout.SetLayoutFlags(buttonStack, AbsoluteLayoutFlags.All);

                                    // IsVisiblelist decides whether the "but1" add frame exists at
                                    // all, and IsVisiblebt whether the "but2" quantity frame
                                    // exists. The handlers toggle IsVisible on whichever of the
                                    // two are present in the same button stack.
                                    if (product.IsVisiblelist)
                                    {
                                        Frame addFrame = new Frame
                                        {
                                            BackgroundColor = Color.White,
                                            Padding = 0,
                                            HeightRequest = 30,
                                            WidthRequest = 120,
                                            BorderColor = Color.Silver,
                                            StyleId = "but1",
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            IsVisible = true
                                        };
                                        Label addLabel = new Label
                                        {
                                            StyleId = "addtocart",
                                            FontAttributes = FontAttributes.Bold,
                                            FontSize = 16,
                                            Text = "Add",
                                            TextTransform = TextTransform.Uppercase,
                                            HeightRequest = 30,
                                            HorizontalOptions = LayoutOptions.Center,
                                            TextColor = Color.Green,
                                            HorizontalTextAlignment = TextAlignment.Center,
                                            VerticalTextAlignment = TextAlignment.Center
                                        };
                                        addFrame.Content = addLabel;
                                        TapGestureRecognizer addTap = new TapGestureRecognizer();
                                        // Add tap. Without a user name it opens LoginPage and
                                        // stops. Otherwise it climbs from the add frame to the
                                        // grid and reads the item code, name, restaurant id, price
                                        // and discount from the hidden labels. It then swaps the
                                        // add frame for the quantity frame set to 1 and places the
                                        // order.
                                        addTap.Tapped += async (sender, e) =>
                                        {
                                            if (UserIDH == "" || UserIDH == null)
                                            {
                                                await Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                                                return;
                                            }
                                            // buttons is the "addbutstack" stack that holds both
                                            // the add and quantity frames; both the swap below and
                                            // the lookup start from it.
                                            StackLayout buttons = addFrame.Parent as StackLayout;
                                            // The climb mirrors the build order above: button
                                            // stack, viewControls, viewLayout, image frame, image
                                            // stack, grid. If that nesting changes, one of the as
                                            // casts yields null and this line throws. It sits
                                            // outside the try below.
                                            Grid itemGrid = ((((buttons.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Grid;
                                            string rate = "";
                                            string ItemCodeh = "";
                                            string ItemNameh = "";
                                            string discounth = "";
                                            // The user name is copied when the tap starts, so the
                                            // order URL and the ItemsNew page both use the value
                                            // from that moment.
                                            string UserIDHN = UserIDH;
                                            string regidp = "";
                                            // Labels are matched by StyleId prefix. "ItemName"
                                            // matches the visible name label but not "Itemdesc".
                                            // "pricehid" matches the hidden price but not the
                                            // visible "Price" labels, which start with a capital
                                            // letter. A ₹ sign is stripped from price and discount
                                            // text if present.
                                            foreach (View column in itemGrid.Children)
                                            {
                                                if (column is StackLayout detailsLayout && detailsLayout.StyleId.StartsWith("itemdet"))
                                                {
                                                    foreach (View detail in detailsLayout.Children)
                                                    {
                                                        if (detail is Label label)
                                                        {
                                                            string text = label.Text;
                                                            string styleId = label.StyleId;
                                                            if (styleId.StartsWith("ItemCode"))
                                                            {
                                                                ItemCodeh = text;
                                                            }
                                                            if (styleId.StartsWith("ItemName"))
                                                            {
                                                                ItemNameh = text;
                                                            }
                                                            if (styleId.StartsWith("regid"))
                                                            {
                                                                regidp = text;
                                                            }
                                                            if (styleId.StartsWith("pricehid"))
                                                            {
                                                                rate = text.Replace("₹", "");
                                                            }
                                                            if (styleId.StartsWith("discounthid"))
                                                            {
                                                                discounth = text.Replace("₹", "");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The swap happens before any request, so the user
                                            // sees the quantity control at 1 at once; the No
                                            // branch of the replace prompt undoes it.
                                            addFrame.IsVisible = false;
                                            // For an item built without a "but2" frame this loop
                                            // only hides, and nothing takes the add frame's place.
                                            foreach (View sibling in buttons.Children)
                                            {
                                                if (sibling is Frame siblingFrame)
                                                {
                                                    string frameId = siblingFrame.StyleId;
                                                    if (frameId.StartsWith("but1"))
                                                    {
                                                        siblingFrame.IsVisible = false;
                                                    }
                                                    if (frameId.StartsWith("but2"))
                                                    {
                                                        siblingFrame.IsVisible = true;
                                                        // Frame.Children yields the frame's content, here
                                                        // the "itqty" stack, whose "Quantity" label is reset
                                                        // to 1.
                                                        foreach (Element element in siblingFrame.Children)
                                                        {
                                                            if (element is StackLayout qtyLayout && qtyLayout.StyleId.StartsWith("itqty"))
                                                            {
                                                                qtyLayout.IsVisible = true;
                                                                foreach (View qtyChild in qtyLayout.Children)
                                                                {
                                                                    if (qtyChild is Label qtyLabel && qtyLabel.StyleId.StartsWith("Quantity"))
                                                                    {
                                                                        qtyLabel.Text = "1";
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The customized-item fields stay empty for this add,
                                            // so the order carries none.
                                            string customizeditemcodeh = "";
                                            string customizeditemnameh = "";
                                            string customizeditemvalueh = "";
                                            // A first add always orders quantity 1, so itemrate
                                            // and itemvalue carry the same price. With a hidden
                                            // price of 120 the URL has itemrate=120 and
                                            // itemvalue=120. Item code, restaurant id, price and
                                            // discount are appended unescaped.
                                            string orderUrl = ApiBase + "addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDHN ?? "") + "&refid=" + regidp + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth;
                                            try
                                            {
                                                // regid is the label getcartsum fills with the
                                                // restaurant id of the current cart. Empty or null
                                                // means no cart, so the order is placed directly. A
                                                // different id means the cart belongs to another
                                                // restaurant, and the user must confirm replacing
                                                // it.
                                                if (regid.Text != "" && regid.Text != null)
                                                {
                                                    if (regidp != regid.Text)
                                                    {
                                                        // DisplayAlert with two buttons returns true for
                                                        // "Yes", so only an explicit confirmation replaces
                                                        // the cart.
                                                        if (await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No"))
                                                        {
                                                            // Replacing first calls addtocartrep for the user,
                                                            // the same call the cart-dismiss tap makes before
                                                            // hiding the summary bars. Only then is the new
                                                            // order sent, so a failure of the first request
                                                            // stops the order.
                                                            JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                                                            JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                                                            // Each successful add from a generated card opens
                                                            // ItemsNew for that item's restaurant with an empty
                                                            // search term.
                                                            await Navigation.PushAsync(new ItemsNew("", regidp, UserIDHN, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                                                        }
                                                        else
                                                        {
                                                            // Declining shows the add frame again and hides the
                                                            // quantity frame; no request is sent.
                                                            addFrame.IsVisible = true;
                                                            foreach (View sibling in buttons.Children)
                                                            {
                                                                if (sibling is Frame siblingFrame && siblingFrame.StyleId.StartsWith("but2"))
                                                                {
                                                                    siblingFrame.IsVisible = false;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // The item belongs to the restaurant already in the
                                                        // cart, so it is added without a prompt.
                                                        JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                                                        await Navigation.PushAsync(new ItemsNew("", regidp, UserIDHN, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                                                    }
                                                }
                                                else
                                                {
                                                    JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                                                    await Navigation.PushAsync(new ItemsNew("", regidp, UserIDHN, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Any failure of the requests or the navigation ends
                                                // up here, and the buttons stay in whatever state
                                                // they had reached.
                                                await DisplayAlert("Faild", ex.Message, "OK");
                                            }
                                        };
                                        addFrame.GestureRecognizers.Add(addTap);
                                        buttonStack.Children.Add(addFrame);
                                    }

                                    // Quantity control inside the "but2" frame: a minus area, the
                                    // count label and a plus area, laid out side by side. The
                                    // middle stack and both tap areas all carry StyleId "itqty".
                                    if (product.IsVisiblebt)
                                    {
                                        Frame qtyFrame = new Frame
                                        {
                                            BackgroundColor = Color.White,
                                            Padding = 0,
                                            HeightRequest = 30,
                                            WidthRequest = 120,
                                            BorderColor = Color.Silver,
                                            CornerRadius = 5,
                                            StyleId = "but2",
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            IsVisible = true
                                        };
                                        StackLayout qtyStack = new StackLayout
                                        {
                                            WidthRequest = 100,
                                            Orientation = StackOrientation.Horizontal,
                                            StyleId = "itqty",
                                            HorizontalOptions = LayoutOptions.Center
                                        };
                                        StackLayout decreaseStack = new StackLayout
                                        {
                                            Orientation = StackOrientation.Horizontal,
                                            StyleId = "itqty",
                                            HorizontalOptions = LayoutOptions.FillAndExpand
                                        };
                                        TapGestureRecognizer decreaseTap = new TapGestureRecognizer();
                                        // Decrease tap. It climbs from the minus area to the grid
                                        // like the add tap and reads code, name, restaurant id and
                                        // price, but not the discount. The count changes only when
                                        // getcustomized returns no entries for the item; otherwise
                                        // the tap does nothing.
                                        decreaseTap.Tapped += async (sender, e) =>
                                        {
                                            int p = 1;
                                            string rate = "";
                                            string regidp = "";
                                            string UserIDHN = UserIDH;
                                            // decreaseStack's parent is the middle "itqty" stack,
                                            // whose parent is the "but2" frame, whose parent is
                                            // the button stack; from there the chain matches the
                                            // add tap.
                                            StackLayout qtyLayout = decreaseStack.Parent as StackLayout;
                                            Frame parentFrame = qtyLayout.Parent as Frame;
                                            StackLayout buttons = parentFrame.Parent as StackLayout;
                                            Grid itemGrid = ((((buttons.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Grid;
                                            string ItemCodeh = "";
                                            string ItemNameh = "";
                                            string value = "";
                                            foreach (View column in itemGrid.Children)
                                            {
                                                if (column is StackLayout detailsLayout && detailsLayout.StyleId.StartsWith("itemdet"))
                                                {
                                                    foreach (View detail in detailsLayout.Children)
                                                    {
                                                        if (detail is Label label)
                                                        {
                                                            string text = label.Text;
                                                            string styleId = label.StyleId;
                                                            if (styleId.StartsWith("ItemCode"))
                                                            {
                                                                ItemCodeh = text;
                                                            }
                                                            if (styleId.StartsWith("ItemName"))
                                                            {
                                                                ItemNameh = text;
                                                            }
                                                            if (styleId.StartsWith("regid"))
                                                            {
                                                                regidp = text;
                                                            }
                                                            if (styleId.StartsWith("pricehid"))
                                                            {
                                                                rate = text.Replace("₹", "");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            try
                                            {
                                                // getcustomized is queried with the item code and
                                                // the item's own restaurant id, both taken from the
                                                // hidden labels.
                                                List<Getitemlist> customized = JsonConvert.DeserializeObject<List<Getitemlist>>(await client.GetStringAsync(ApiBase + "getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidp));
                                                if (customized == null || customized.Count <= 0)
                                                {
                                                    foreach (View qtyChild in qtyLayout.Children)
                                                    {
                                                        if (qtyChild is Label qtyLabel && qtyLabel.StyleId.StartsWith("Quantity"))
                                                        {
                                                            // Convert.ToInt32 throws on label text that is not a
                                                            // number, and the catch below reports it. Example:
                                                            // label "3" with price 50 gives label "2", p 2 and
                                                            // value "100". These are sent through
                                                            // addtocartordupd, followed by a summary refresh.
                                                            int quantity = Convert.ToInt32(qtyLabel.Text);
                                                            if (quantity - 1 > 0)
                                                            {
                                                                qtyLabel.Text = (quantity - 1).ToString();
                                                                p = quantity - 1;
                                                                value = (Convert.ToDouble(rate) * Convert.ToDouble(p)).ToString();
                                                                await addtocartordupd(ItemCodeh, ItemNameh, UserIDHN, regidp, p.ToString(), rate, value, ItemCodeh);
                                                                // getcartsum is async void and not awaited, so the
                                                                // summary bars update some time after this handler
                                                                // moves on.
                                                                getcartsum(UserIDH);
                                                            }
                                                            else
                                                            {
                                                                // At count 1 the control goes back to the add button
                                                                // and updcartdetst is called. p still holds its
                                                                // starting value of 1 here, so that request carries
                                                                // quantity=1, with the item code as id.
                                                                foreach (View sibling in buttons.Children)
                                                                {
                                                                    if (sibling is Frame siblingFrame)
                                                                    {
                                                                        string frameId = siblingFrame.StyleId;
                                                                        if (frameId.StartsWith("but1"))
                                                                        {
                                                                            siblingFrame.IsVisible = true;
                                                                        }
                                                                        if (frameId.StartsWith("but2"))
                                                                        {
                                                                            siblingFrame.IsVisible = false;
                                                                        }
                                                                    }
                                                                }
                                                                JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "updcartdetst?uname=" + Uri.EscapeDataString(UserIDHN ?? "") + "&quantity=" + p.ToString() + "&id=" + ItemCodeh));
                                                                getcartsum(UserIDH);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                await DisplayAlert("Faild", ex.Message, "OK");
                                            }
                                        };
                                        decreaseStack.GestureRecognizers.Add(decreaseTap);
                                        // The minus image sits inside decreaseStack, so taps on
                                        // the image reach the stack's recognizer.
                                        Image minusImage = new Image
                                        {
                                            StyleId = "desc",
                                            AutomationId = product.regid.ToString(),
                                            Source = "minus.png",
                                            VerticalOptions = LayoutOptions.Center,
                                            HeightRequest = 17,
                                            WidthRequest = 17,
                                            Margin = new Thickness(0, 12, 0, 0)
                                        };
                                        decreaseStack.Children.Add(minusImage);
                                        // The count starts at the quantity the item search
                                        // returned for this item.
                                        Label quantityLabel = new Label
                                        {
                                            StyleId = "Quantity",
                                            TextColor = Color.Green,
                                            Text = product.quantity.ToString(),
                                            FontSize = 22,
                                            FontAttributes = FontAttributes.Bold,
                                            HeightRequest = 30,
                                            VerticalOptions = LayoutOptions.FillAndExpand,
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            HorizontalTextAlignment = TextAlignment.Center,
                                            VerticalTextAlignment = TextAlignment.Center
                                        };
                                        StackLayout increaseStack = new StackLayout
                                        {
                                            Orientation = StackOrientation.Horizontal,
                                            StyleId = "itqty",
                                            HorizontalOptions = LayoutOptions.FillAndExpand
                                        };
                                        TapGestureRecognizer increaseTap = new TapGestureRecognizer();
                                        // Increase tap. It does the same lookup and customization
                                        // check as the decrease tap, and there is no upper limit
                                        // on the count.
                                        increaseTap.Tapped += async (sender, e) =>
                                        {
                                            int p = 1;
                                            string rate = "";
                                            string value = "";
                                            string regidp = "";
                                            string UserIDHN = UserIDH;
                                            StackLayout qtyLayout = increaseStack.Parent as StackLayout;
                                            // The plus area's parent chain runs through the same
                                            // "itqty" stack and "but2" frame as the minus area's.
                                            StackLayout buttons = (qtyLayout.Parent as Frame).Parent as StackLayout;
                                            Grid itemGrid = ((((buttons.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Grid;
                                            string ItemCodeh = "";
                                            string ItemNameh = "";
                                            foreach (View column in itemGrid.Children)
                                            {
                                                if (column is StackLayout detailsLayout && detailsLayout.StyleId.StartsWith("itemdet"))
                                                {
                                                    foreach (View detail in detailsLayout.Children)
                                                    {
                                                        if (detail is Label label)
                                                        {
                                                            string text = label.Text;
                                                            string styleId = label.StyleId;
                                                            if (styleId.StartsWith("ItemCode"))
                                                            {
                                                                ItemCodeh = text;
                                                            }
                                                            if (styleId.StartsWith("ItemName"))
                                                            {
                                                                ItemNameh = text;
                                                            }
                                                            if (styleId.StartsWith("regid"))
                                                            {
                                                                regidp = text;
                                                            }
                                                            if (styleId.StartsWith("pricehid"))
                                                            {
                                                                rate = text.Replace("₹", "");
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            try
                                            {
                                                List<Getitemlist> customized = JsonConvert.DeserializeObject<List<Getitemlist>>(await client.GetStringAsync(ApiBase + "getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidp));
                                                if (customized == null || customized.Count <= 0)
                                                {
                                                    foreach (View qtyChild in qtyLayout.Children)
                                                    {
                                                        if (qtyChild is Label qtyLabel && qtyLabel.StyleId.StartsWith("Quantity"))
                                                        {
                                                            int quantity = Convert.ToInt32(qtyLabel.Text);
                                                            // Each matching "Quantity" label is raised by one,
                                                            // and p takes the new count.
                                                            qtyLabel.Text = (quantity + 1).ToString();
                                                            p = quantity + 1;
                                                        }
                                                    }
                                                    // value is computed after the loop. If no "Quantity"
                                                    // label is found, p stays 1 and the plain price is
                                                    // sent. Example: label "2" with price 40 gives label
                                                    // "3" and value "120".
                                                    value = (Convert.ToDouble(rate) * Convert.ToDouble(p)).ToString();
                                                    // The update is awaited, so a failed request lands
                                                    // in this handler's catch before the summary refresh
                                                    // starts.
                                                    await addtocartordupd(ItemCodeh, ItemNameh, UserIDHN, regidp, p.ToString(), rate, value, ItemCodeh);
                                                    getcartsum(UserIDH);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                await DisplayAlert("Faild", ex.Message, "OK");
                                            }
                                        };
                                        increaseStack.GestureRecognizers.Add(increaseTap);
                                        Image plusImage = new Image
                                        {
                                            StyleId = "inc",
                                            AutomationId = product.regid.ToString(),
                                            Source = "plus.png",
                                            VerticalOptions = LayoutOptions.Center,
                                            HeightRequest = 17,
                                            WidthRequest = 17,
                                            Margin = new Thickness(0, 5, 0, 0)
                                        };
                                        increaseStack.Children.Add(plusImage);
                                        qtyStack.Children.Add(decreaseStack);
                                        qtyStack.Children.Add(quantityLabel);
                                        qtyStack.Children.Add(increaseStack);
                                        qtyFrame.Content = qtyStack;
                                        buttonStack.Children.Add(qtyFrame);
                                    }

                                    // The button stack goes into viewControls, which is added
                                    // after the picture frame so it is drawn on top of the image.
                                    viewControls.Children.Add(buttonStack);
                                    viewLayout.Children.Add(pictureFrame);
                                    viewLayout.Children.Add(viewControls);
                                    imageFrame.Content = viewLayout;
                                    imageStack.Children.Add(imageFrame);

                                    // The details column. Its StyleId "itemdet" is what the tap
                                    // handlers search for. Its hidden labels ("ItemCode", "regid",
                                    // "discounthid", "pricehid") carry the values they send, so
                                    // renaming any of these StyleIds breaks the lookups.
                                    StackLayout details = new StackLayout
                                    {
                                        StyleId = "itemdet",
                                        Orientation = StackOrientation.Vertical,
                                        Margin = new Thickness(30, 0, 0, 0)
                                    };
                                    Label idLabel = new Label
                                    {
                                        StyleId = "id",
                                        Text = product.cartid.ToString(),
                                        IsVisible = false
                                    };
                                    Label codeLabel = new Label
                                    {
                                        StyleId = "ItemCode",
                                        Text = product.itemcode.ToString(),
                                        IsVisible = false
                                    };
                                    // The restaurant id comes from the card being built, not from
                                    // the item, so it equals the regid the item was filtered by.
                                    Label regidLabel = new Label
                                    {
                                        StyleId = "regid",
                                        Text = restregid,
                                        IsVisible = false
                                    };
                                    StackLayout ratingLayout = new StackLayout
                                    {
                                        StyleId = "layout2c1",
                                        Orientation = StackOrientation.Horizontal
                                    };
                                    Image ratingIcon = new Image { Source = "rating.png" };
                                    Label ratingValue = new Label
                                    {
                                        StyleId = "rating",
                                        FontSize = 15,
                                        FontFamily = "Montserrat"
                                    };
                                    ratingLayout.Children.Add(ratingIcon);
                                    ratingLayout.Children.Add(ratingValue);
                                    // The visible name label doubles as the source of the item
                                    // name sent with orders, because its StyleId is "ItemName".
                                    Label itemNameLabel = new Label
                                    {
                                        Text = product.itemcodeName,
                                        StyleId = "ItemName",
                                        FontSize = 18,
                                        FontAttributes = FontAttributes.Bold,
                                        FontFamily = "Montserrat",
                                        HorizontalOptions = LayoutOptions.StartAndExpand
                                    };
                                    Label descriptionLabel = new Label
                                    {
                                        Text = product.itemdescription,
                                        StyleId = "Itemdesc",
                                        FontSize = 15,
                                        FontFamily = "Montserrat",
                                        HorizontalOptions = LayoutOptions.StartAndExpand
                                    };
                                    StackLayout priceLayout = new StackLayout
                                    {
                                        StyleId = "layout2c2",
                                        Orientation = StackOrientation.Horizontal
                                    };
                                    // The visible price shows itemdisprice with ₹ in front. The
                                    // hidden "pricehid" label further down carries the same number
                                    // without the sign, for the handlers.
                                    Label priceLabel = new Label
                                    {
                                        Text = "₹" + product.itemdisprice.ToString(),
                                        StyleId = "Price",
                                        FontSize = 15,
                                        FontFamily = "Montserrat",
                                        HorizontalOptions = LayoutOptions.Start,
                                        Margin = new Thickness(0, 0, 25, 0)
                                    };
                                    Label savingLabel = new Label
                                    {
                                        Text = "You save ₹" + product.discount.ToString(),
                                        StyleId = "Price",
                                        FontSize = 15,
                                        FontFamily = "Montserrat",
                                        HorizontalOptions = LayoutOptions.StartAndExpand
                                    };
                                    priceLayout.Children.Add(priceLabel);
                                    // The saving text is added only when IsVisibleDisc is set, but
                                    // the hidden discount label is always present, so the discount
                                    // is still sent with orders.
                                    if (product.IsVisibleDisc)
                                    {
                                        priceLayout.Children.Add(savingLabel);
                                    }
                                    Label discountLabel = new Label
                                    {
                                        StyleId = "discounthid",
                                        Text = product.discount.ToString(),
                                        IsVisible = false
                                    };
                                    Label priceHiddenLabel = new Label
                                    {
                                        StyleId = "pricehid",
                                        Text = product.itemdisprice.ToString(),
                                        IsVisible = false
                                    };
                                    details.Children.Add(idLabel);
                                    details.Children.Add(codeLabel);
                                    details.Children.Add(regidLabel);
                                    details.Children.Add(ratingLayout);
                                    details.Children.Add(itemNameLabel);
                                    details.Children.Add(descriptionLabel);
                                    details.Children.Add(priceLayout);
                                    details.Children.Add(discountLabel);
                                    details.Children.Add(priceHiddenLabel);
                                    // Adding with a column and row places the image stack in
                                    // column 0 and the details in column 1, both in row 0.
                                    grid.Children.Add(imageStack, 0, 0);
                                    grid.Children.Add(details, 1, 0);
                                    // A grey line sits above the grid inside each item frame,
                                    // matching the separator under the card header.
                                    itemLayout.Children.Add(new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#d9d9d9"), HeightRequest = 2 });
                                    itemLayout.Children.Add(grid);
                                    itemFrame.Content = itemLayout;
                                    itemsRow.Children.Add(itemFrame);
                                }
                                itemsScroll.Content = itemsRow;
                                cardLayout.Children.Add(header);
                                cardLayout.Children.Add(separator);
                                cardLayout.Children.Add(itemsScroll);
                                card.Content = cardLayout;
                                mainstack.Children.Add(card);
                            }
                        }
                    }
                }
                // Reached after the cards are built and also after the NARest branch, so dis1 is
                // shown in both cases.
                loadimg.IsVisible = false;
                dis1.IsVisible = true;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        public async void GetRep(string item)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                string json = await client.GetStringAsync(ApiBase + "getrestsearch?searchval=" + Uri.EscapeDataString(item) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&lat=" + lath + "&longt=" + longth);
                List<Getrestsearch> restaurants = JsonConvert.DeserializeObject<List<Getrestsearch>>(json);
                List<Getitemlsitsearch> items = JsonConvert.DeserializeObject<List<Getitemlsitsearch>>(await client.GetStringAsync(ApiBase + "getitemlsitsearch?searchval=" + Uri.EscapeDataString(item) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&lat=" + lath + "&longt=" + longth));
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Image-button tap on a restaurant entry. The button's AutomationId is the search term.
        /// From the button the handler climbs Frame, AbsoluteLayout and Frame to a StackLayout,
        /// then scans its nested StackLayouts for labels whose StyleIds start with "regid" and
        /// "reststa". Unless the status text contains "Closed", it records the search and opens
        /// ItemsNew for that restaurant. A closed restaurant gets no response at all.
        /// </summary>
        private async void subimg_Clicked(object sender, EventArgs e)
        {
            ImageButton button = sender as ImageButton;
            string status = "";
            // Device id from Plugin.DeviceInfo, sent as cookid with the recent-search record.
            string cookid = CrossDeviceInfo.Current.Id;
            if (button != null)
            {
                string search = button.AutomationId;
                // The handler expects exactly this nesting above the button; if it differs, a cast
                // yields null and this line throws outside the try.
                StackLayout card = (((button.Parent as Frame).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout;
                string restregid = "";
                foreach (View child in card.Children)
                {
                    if (child is StackLayout layout)
                    {
                        foreach (View inner in layout.Children)
                        {
                            if (inner is Label label)
                            {
                                string text = label.Text;
                                string styleId = label.StyleId;
                                if (styleId.StartsWith("regid"))
                                {
                                    restregid = text;
                                }
                                if (styleId.StartsWith("reststa"))
                                {
                                    status = text;
                                }
                            }
                        }
                    }
                }
                HttpClient client = new HttpClient(new HttpClientHandler());
                try
                {
                    // If no status label is found, status stays empty, which does not contain
                    // "Closed", so the entry is treated as open.
                    if (!status.Contains("Closed"))
                    {
                        // The search term is recorded before navigation. If recording fails, the
                        // catch shows an alert and ItemsNew is not opened.
                        JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "recentsearchupd?recentsearch=" + Uri.EscapeDataString(search) + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                        await Navigation.PushAsync(new ItemsNew(search, restregid, UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }
        }

        /// <summary>
        /// Only an empty string sends the user to LoginPage here, so a null UserIDH goes on to
        /// ProfileInfo. The add paths check for both. Neither push is awaited.
        /// </summary>
        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (UserIDH == "")
            {
                Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                return;
            }
            Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
        }

        /// <summary>
        /// When the selection is cleared, FirstOrDefault returns null, and Category opens with a
        /// null selection.
        /// </summary>
        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selected = (e.CurrentSelection.FirstOrDefault() as Getcategory)?.uname;
            Navigation.PushAsync(new Category(selected, UserIDH, filtypeh, lath, longth, mcategoryh));
        }

        /// <summary>
        /// Category selection. The value is the first non-null of cat1, cat2 and cat3. When all
        /// three are null, or nothing is selected, ItemsNew opens with "a" and "0"; otherwise it
        /// opens with the chosen value and "0". The recent search is recorded first, and only while
        /// filtypeh is "Rest".
        /// </summary>
        private async void Cat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string cookid = CrossDeviceInfo.Current.Id;
            HttpClient client = new HttpClient(new HttpClientHandler());
            Getcatlist selected = e.CurrentSelection.FirstOrDefault() as Getcatlist;
            string details = selected?.cat1;
            try
            {
                if (details == null)
                {
                    details = selected?.cat2;
                }
                if (details == null)
                {
                    details = selected?.cat3;
                }
                if (details == null)
                {
                    if (filtypeh == "Rest")
                    {
                        // details is null on this branch, and concatenating null adds nothing, so
                        // recentsearch is sent with an empty value.
                        JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "recentsearchupd?recentsearch=" + details + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                    }
                    await Navigation.PushAsync(new ItemsNew("a", "0", UserIDH, filtypeh, lath, longth, mcategoryh));
                }
                else
                {
                    if (filtypeh == "Rest")
                    {
                        // A non-null value is escaped here, so a category such as "fast food" is
                        // sent as fast%20food.
                        JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "recentsearchupd?recentsearch=" + Uri.EscapeDataString(details) + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                    }
                    await Navigation.PushAsync(new ItemsNew(details, "0", UserIDH, filtypeh, lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        private void additem_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Additem(UserIDH, lath, longth, mcategoryh));
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SearchList(UserIDH, lath, longth, mcategoryh));
        }

        /// <summary>
        /// Tap on a restaurant row whose labels are direct children of the tapped StackLayout. The
        /// status rule is the same as in subimg_Clicked, but the recent-search request also carries
        /// the restaurant id and filtypeh as searchtype.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            StackLayout layout = sender as StackLayout;
            string status = "";
            string cookid = CrossDeviceInfo.Current.Id;
            if (layout != null)
            {
                string search = layout.AutomationId;
                string restregid = "";
                foreach (View child in layout.Children)
                {
                    if (child is Label label)
                    {
                        string text = label.Text;
                        string styleId = label.StyleId;
                        if (styleId.StartsWith("regid"))
                        {
                            restregid = text;
                        }
                        if (styleId.StartsWith("reststa"))
                        {
                            status = text;
                        }
                    }
                }
                HttpClient client = new HttpClient(new HttpClientHandler());
                try
                {
                    if (!status.Contains("Closed"))
                    {
                        // The restaurant id and filter type are appended unescaped, and only the
                        // search term and user name are encoded.
                        JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "recentsearchupd?regid=" + restregid + "&searchtype=" + filtypeh + "&recentsearch=" + Uri.EscapeDataString(search) + "&cookid=" + cookid + "&uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                        await Navigation.PushAsync(new ItemsNew(search, restregid, UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }
        }

        /// <summary>
        /// Increase handler for a StackLayout sender. It finds the item through the same parent
        /// chain as the generated handlers but reads no restaurant label and uses regidh instead.
        /// Example: count "1" and price 75 give count "2" and value "150".
        /// </summary>
        private async void inc_Clicked(object sender, EventArgs e)
        {
            StackLayout layout = sender as StackLayout;
            int p = 1;
            string rate = "";
            // The sender must be a StackLayout; any other sender makes layout null and this line
            // throw before the try.
            StackLayout qtyLayout = layout.Parent as StackLayout;
            StackLayout buttons = (qtyLayout.Parent as Frame).Parent as StackLayout;
            Grid itemGrid = ((((buttons.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Grid;
            string ItemCodeh = "";
            string ItemNameh = "";
            string value = "";
            foreach (View column in itemGrid.Children)
            {
                if (column is StackLayout details && details.StyleId.StartsWith("itemdet"))
                {
                    foreach (View detail in details.Children)
                    {
                        if (detail is Label label)
                        {
                            string text = label.Text;
                            string styleId = label.StyleId;
                            if (styleId.StartsWith("ItemCode"))
                            {
                                ItemCodeh = text;
                            }
                            if (styleId.StartsWith("ItemName"))
                            {
                                ItemNameh = text;
                            }
                            if (styleId.StartsWith("pricehid"))
                            {
                                rate = text.Replace("₹", "");
                            }
                        }
                    }
                }
            }
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                List<Getitemlist> customized = JsonConvert.DeserializeObject<List<Getitemlist>>(await client.GetStringAsync(ApiBase + "getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh));
                if (customized == null || customized.Count <= 0)
                {
                    foreach (View child in qtyLayout.Children)
                    {
                        if (child is Label label && label.StyleId.StartsWith("Quantity"))
                        {
                            int quantity = Convert.ToInt32(label.Text);
                            label.Text = (quantity + 1).ToString();
                            p = quantity + 1;
                        }
                    }
                    value = (Convert.ToDouble(rate) * Convert.ToDouble(p)).ToString();
                    addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, p.ToString(), rate, value, ItemCodeh);
                    getcartsum(UserIDH);
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Decrease handler for a StackLayout sender, the regidh-based counterpart of the generated
        /// decrease tap. Counts above 1 drop by one and are sent with the new value. A count of 1
        /// goes back to the add button and calls updcartdetst with quantity=1.
        /// </summary>
        private async void desc_Clicked(object sender, EventArgs e)
        {
            StackLayout layout = sender as StackLayout;
            int p = 1;
            string rate = "";
            StackLayout qtyLayout = layout.Parent as StackLayout;
            Frame parentFrame = qtyLayout.Parent as Frame;
            StackLayout buttons = parentFrame.Parent as StackLayout;
            Grid itemGrid = ((((buttons.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Grid;
            string ItemCodeh = "";
            string ItemNameh = "";
            string value = "";
            foreach (View column in itemGrid.Children)
            {
                if (column is StackLayout details && details.StyleId.StartsWith("itemdet"))
                {
                    foreach (View detail in details.Children)
                    {
                        if (detail is Label label)
                        {
                            string text = label.Text;
                            string styleId = label.StyleId;
                            if (styleId.StartsWith("ItemCode"))
                            {
                                ItemCodeh = text;
                            }
                            if (styleId.StartsWith("ItemName"))
                            {
                                ItemNameh = text;
                            }
                            if (styleId.StartsWith("pricehid"))
                            {
                                rate = text.Replace("₹", "");
                            }
                        }
                    }
                }
            }
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                List<Getitemlist> customized = JsonConvert.DeserializeObject<List<Getitemlist>>(await client.GetStringAsync(ApiBase + "getcustomized?parentitem=" + ItemCodeh + "&regid=" + regidh));
                if (customized == null || customized.Count <= 0)
                {
                    foreach (View child in qtyLayout.Children)
                    {
                        if (child is Label label && label.StyleId.StartsWith("Quantity"))
                        {
                            int quantity = Convert.ToInt32(label.Text);
                            // Example: count "4" with price 30 gives count "3" and value "90";
                            // count "1" takes the else branch instead.
                            if (quantity - 1 > 0)
                            {
                                label.Text = (quantity - 1).ToString();
                                p = quantity - 1;
                                value = (Convert.ToDouble(rate) * Convert.ToDouble(p)).ToString();
                                addtocartordupd(ItemCodeh, ItemNameh, UserIDH, regidh, p.ToString(), rate, value, ItemCodeh);
                                getcartsum(UserIDH);
                            }
                            else
                            {
                                foreach (View sibling in buttons.Children)
                                {
                                    if (sibling is Frame siblingFrame)
                                    {
                                        string frameId = siblingFrame.StyleId;
                                        if (frameId.StartsWith("but1"))
                                        {
                                            siblingFrame.IsVisible = true;
                                        }
                                        if (frameId.StartsWith("but2"))
                                        {
                                            siblingFrame.IsVisible = false;
                                        }
                                    }
                                }
                                JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "updcartdetst?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&quantity=" + p.ToString() + "&id=" + ItemCodeh));
                                getcartsum(UserIDH);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Add handler for a Frame sender. It does the same lookup and button swap as the generated
        /// add tap but uses regidh as the restaurant id. After a direct add it stays on the page
        /// and refreshes the summary through getcartsum; only the confirmed replace path opens
        /// ItemsNew.
        /// </summary>
        private async void Add_Clicked(object sender, EventArgs e)
        {
            Frame frame = sender as Frame;
            // Both null and empty count as logged out here. A sender that is not a Frame does
            // nothing.
            if (UserIDH == "" || UserIDH == null)
            {
                await Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
            }
            else if (frame != null)
            {
                StackLayout buttons = frame.Parent as StackLayout;
                Grid itemGrid = ((((buttons.Parent as AbsoluteLayout).Parent as AbsoluteLayout).Parent as Frame).Parent as StackLayout).Parent as Grid;
                string rate = "";
                string ItemCodeh = "";
                string ItemNameh = "";
                string discounth = "";
                foreach (View column in itemGrid.Children)
                {
                    if (column is StackLayout details && details.StyleId.StartsWith("itemdet"))
                    {
                        foreach (View detail in details.Children)
                        {
                            if (detail is Label label)
                            {
                                string text = label.Text;
                                string styleId = label.StyleId;
                                if (styleId.StartsWith("ItemCode"))
                                {
                                    ItemCodeh = text;
                                }
                                if (styleId.StartsWith("ItemName"))
                                {
                                    ItemNameh = text;
                                }
                                if (styleId.StartsWith("pricehid"))
                                {
                                    rate = text.Replace("₹", "");
                                }
                                if (styleId.StartsWith("discounthid"))
                                {
                                    discounth = text.Replace("₹", "");
                                }
                            }
                        }
                    }
                }
                frame.IsVisible = false;
                HttpClient client = new HttpClient(new HttpClientHandler());
                foreach (View sibling in buttons.Children)
                {
                    if (sibling is Frame siblingFrame)
                    {
                        string frameId = siblingFrame.StyleId;
                        if (frameId.StartsWith("but1"))
                        {
                            siblingFrame.IsVisible = false;
                        }
                        if (frameId.StartsWith("but2"))
                        {
                            siblingFrame.IsVisible = true;
                            foreach (Element element in siblingFrame.Children)
                            {
                                if (element is StackLayout qtyLayout && qtyLayout.StyleId.StartsWith("itqty"))
                                {
                                    qtyLayout.IsVisible = true;
                                    foreach (View qtyChild in qtyLayout.Children)
                                    {
                                        if (qtyChild is Label qtyLabel && qtyLabel.StyleId.StartsWith("Quantity"))
                                        {
                                            qtyLabel.Text = "1";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                string customizeditemcodeh = "";
                string customizeditemnameh = "";
                string customizeditemvalueh = "";
                // The order is the same as in the generated add tap, except that refid comes from
                // regidh rather than the item's hidden label.
                string orderUrl = ApiBase + "addtocartord?itemcode=" + ItemCodeh + "&itemanames=" + Uri.EscapeDataString(ItemNameh) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + regidh + "&quantity=1&itemrate=" + rate + "&itemvalue=" + rate + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + discounth;
                try
                {
                    // The cart is compared against regidh, so whether the prompt appears depends
                    // on that field matching the restaurant in the summary label.
                    if (regid.Text != "" && regid.Text != null)
                    {
                        if (regidh != regid.Text)
                        {
                            if (await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No"))
                            {
                                JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                                JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                                await Navigation.PushAsync(new ItemsNew("", regidh, UserIDH, filtypeh, lath.ToString(), longth.ToString(), mcategoryh));
                            }
                            else
                            {
                                // Declining undoes the swap; nothing is sent.
                                frame.IsVisible = true;
                                foreach (View sibling in buttons.Children)
                                {
                                    if (sibling is Frame siblingFrame && siblingFrame.StyleId.StartsWith("but2"))
                                    {
                                        siblingFrame.IsVisible = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                            getcartsum(UserIDH);
                        }
                    }
                    else
                    {
                        JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                        getcartsum(UserIDH);
                    }
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Faild", ex.Message, "OK");
                }
            }
        }

        /// <summary>
        /// Places an order with a quantity and value supplied by the caller, using the same replace
        /// rule as the add handlers, based on regidh and the regid label. On a confirmed replace it
        /// also requests the item list for regidh and reloads the cart summary itself, making the
        /// bottom bar 60 units tall. The other branches send only the order.
        /// </summary>
        public async void addtocart(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string itemdiscount)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            string customizeditemcodeh = "";
            string customizeditemnameh = "";
            string customizeditemvalueh = "";
            // Unlike the add handlers, quantity and itemvalue come from the arguments, so a caller
            // can order more than one at once.
            string orderUrl = ApiBase + "addtocartord?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&itemdiscount=" + itemdiscount;
            try
            {
                if (regid.Text != "" && regid.Text != null)
                {
                    if (regidh != regid.Text)
                    {
                        if (await DisplayAlert("Alert!", "Already item available in cart do you want replace ?", "Yes", "No"))
                        {
                            JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                            JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                            JsonConvert.DeserializeObject<List<Getitemlistid>>(await client.GetStringAsync(ApiBase + "getitemlsit?subcat=" + regidh + "&filttype=Rest&uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                            List<Getordcartsum> sums = JsonConvert.DeserializeObject<List<Getordcartsum>>(await client.GetStringAsync(ApiBase + "getordcartsum?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&mcategory=" + mcategoryh));
                            // Summary entries are applied one after another, so with several
                            // entries the last one decides what the bar shows. A null summary list
                            // throws here, and the catch reports it.
                            for (int x = 0; x < sums.Count; x++)
                            {
                                Getordcartsum sum = sums[x];
                                if (Convert.ToInt32(sum.noofitems) > 0)
                                {
                                    // Writing the cart's restaurant id back into regid makes later
                                    // adds compare against the replaced cart.
                                    regid.Text = sum.regid;
                                    botframe.IsVisible = true;
                                    cartitem.Text = sum.noofitems;
                                    if (Convert.ToInt32(sum.noofitems) > 1)
                                    {
                                        itemsadd.Text = " Items added";
                                    }
                                    resturent.Text = sum.resturent;
                                    botframe.HeightRequest = 60;
                                }
                                else
                                {
                                    botframe.IsVisible = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Same restaurant as the cart, so the order is sent without a prompt and
                        // the summary is not reloaded.
                        JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                    }
                }
                else
                {
                    JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(orderUrl));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Sends a quantity and value update for one cart line. It returns Task rather than void so
        /// the generated tap handlers can await it. It has no catch of its own, so a failed request
        /// reaches an awaiting caller's catch. Every caller here passes the item code as cartid.
        /// </summary>
        public async Task addtocartordupd(string itemcode, string itemanames, string uname, string refid, string quantity, string itemrate, string itemvalue, string cartid)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            string customizeditemcodeh = "";
            string customizeditemnameh = "";
            string customizeditemvalueh = "";
            // The customized-item fields are sent empty, as in the add calls, so only quantity and
            // value change.
            JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "addtocartordupd?itemcode=" + itemcode + "&itemanames=" + Uri.EscapeDataString(itemanames) + "&uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&refid=" + refid + "&quantity=" + quantity + "&itemrate=" + itemrate + "&itemvalue=" + itemvalue + "&customizeditemcode" + customizeditemcodeh + "&customizeditemname=" + customizeditemnameh + "&customizeditemvalue=" + customizeditemvalueh + "&customizeditemvalue=" + customizeditemvalueh + "&cartid=" + cartid));
        }

        /// <summary>
        /// Refreshes the cart summary bars from getordcartsum for the given user and mcategoryh. An
        /// entry with a positive item count writes its restaurant id into regid, shows both bars,
        /// and fills in the count and restaurant name. A count of 0 or less hides both bars.
        /// Example: noofitems "3" sets cartitem to "3" and itemsadd to " Items added"; with "1",
        /// itemsadd keeps its previous text. Being async void, it cannot be awaited by callers.
        /// </summary>
        public async void getcartsum(string uname)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                List<Getordcartsum> sums = JsonConvert.DeserializeObject<List<Getordcartsum>>(await client.GetStringAsync(ApiBase + "getordcartsum?uname=" + Uri.EscapeDataString(uname ?? "") + "&mcategory=" + mcategoryh));
                for (int s = 0; s < sums.Count; s++)
                {
                    Getordcartsum sum = sums[s];
                    // Convert.ToInt32 throws on a count that is not a number, and the catch
                    // reports it. An empty list leaves the bars as they were.
                    if (Convert.ToInt32(sum.noofitems) > 0)
                    {
                        regid.Text = sum.regid;
                        cotsumframe.IsVisible = true;
                        botframe.IsVisible = true;
                        cartitem.Text = sum.noofitems;
                        if (Convert.ToInt32(sum.noofitems) > 1)
                        {
                            itemsadd.Text = " Items added";
                        }
                        resturent.Text = sum.resturent;
                    }
                    else
                    {
                        cotsumframe.IsVisible = false;
                        botframe.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Cart tap. It asks restopen whether the restaurant in the regid label accepts orders. A
        /// first result of "Closed" shows an alert and returns to MainPage; any other result opens
        /// Cart with regidh. An empty response list makes [0] throw, and the catch reports it.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                if (JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "restopen?regid=" + regid.Text))[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
                }
                else
                {
                    await Navigation.PushAsync(new Cart(UserIDH, regidh, "", lath, longth, mcategoryh));
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Cart-dismiss tap. It calls addtocartrep for the user and hides both summary bars only
        /// after the request succeeds; if it fails, the bars stay.
        /// </summary>
        private async void TapGestureRecognizer_Tapped_4(object sender, EventArgs e)
        {
            HttpClient client = new HttpClient(new HttpClientHandler());
            try
            {
                JsonConvert.DeserializeObject<List<Valresult>>(await client.GetStringAsync(ApiBase + "addtocartrep?uname=" + Uri.EscapeDataString(UserIDH ?? "")));
                cotsumframe.IsVisible = false;
                botframe.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        public class ItemInfo
        {
            public string ItemName { get; set; }
        }

        /// <summary>
        /// Holds one restaurant's header fields together with its items. Because it derives from
        /// List, base(items) copies the given items into the group, so later changes to the source
        /// list do not show up here, and a null items argument throws.
        /// </summary>
        public class ItemGroup : List<Getitemlsitsearch>
        {
            public long regid { get; set; }
            public string entityname { get; set; }
            public string rating { get; set; }
            public string dispdistn { get; set; }
            public string offer { get; set; }

            public ItemGroup(long regidh, string entname, string userrating, string disp, string offern, List<Getitemlsitsearch> items) : base(items)
            {
                regid = regidh;
                entityname = entname;
                rating = userrating;
                dispdistn = disp;
                offer = offern;
            }
        }
    }
}
