/*
 * Collects the details of a new catalogue item and sends them to a web service. The constructor
 * stores the user name, coordinates and category it is given, then starts three async loads: the
 * postal code of the last known location, the item types and the categories. Picking a category
 * loads its subcategories. Picking an image uploads the file against the chosen category. Saving
 * checks the required fields, sends every value in one query string and opens MainPage when the
 * service reports success. The four stored values are passed on unchanged to ProfileInfo and
 * MainPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Additem : ContentPage
    {
        /// <summary>
        /// Null or empty means no user. This value picks the icon and the target page of the user
        /// button, and is sent as createdby on save.
        /// </summary>
        public string UserIDH { get; set; }
        /// <summary>
        /// Held only so it can be passed on to ProfileInfo.
        /// </summary>
        public string lath { get; set; }
        public string longth { get; set; }
        /// <summary>
        /// Passed to ProfileInfo and, after a successful save, to MainPage.
        /// </summary>
        public string mcategoryh { get; set; }
        /// <summary>
        /// showloc, itemtype and category are async void, so the constructor returns before they
        /// finish. Each fills its own control whenever its request completes, in no fixed order.
        /// </summary>
        public Additem(string uname, string lat, string longt, string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;
            showloc();
            // A non-empty user name swaps the user button image for the menu icon.
            if (uname!=null && uname!="")
            {
                userprbt.Source = "menu.png";
            }
            itemtype();
            category();
        }

        /// <summary>
        /// Uses only the last known location, not a fresh fix, and reverse-geocodes it. The label
        /// shows the first placemark's postal code. If there is no location or no placemark, the
        /// label is left unchanged. Errors are shown as an alert.
        /// </summary>
        private async void showloc()
        {
            try
            {
                var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                if (location != null)
                {
                    var placemarks = await Xamarin.Essentials.Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                    var placemark = placemarks?.FirstOrDefault();
                    if (placemark != null)
                    {
                        curloc.Text = "Bill to : " + placemark.PostalCode;
                    }
                }

            }
            catch (Xamarin.Essentials.FeatureNotSupportedException fnsEx)
            {
                await DisplayAlert("Faild", fnsEx.Message, "OK");
            }
            catch (Xamarin.Essentials.PermissionException pEx)
            {
                await DisplayAlert("Faild", pEx.Message, "OK");
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// With no user this opens CurrentLoc; otherwise it opens ProfileInfo with the four stored
        /// values. PushAsync is not awaited.
        /// </summary>
        void UserImageButton_Clicked(object sender, System.EventArgs e)
        {
            if(UserIDH=="" || UserIDH==null)
            {
                Navigation.PushAsync(new CurrentLoc(), true);
            }
            else
            {
                Navigation.PushAsync(new ProfileInfo(UserIDH,lath,longth,mcategoryh), true);
            }
        }

        /// <summary>
        /// Checks ItemName, Description, UOM and the category picker in that order. It stops at the
        /// first empty one with an alert and moves focus there. Subcategory and item type are
        /// optional and are sent as empty strings when unset.
        /// </summary>
        async void Save_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(ItemName.Text))
                {
                    await DisplayAlert("Error", "Please enter ItemName", "Ok");
                    ItemName.Focus();
                    return;
                }
                else if (string.IsNullOrEmpty(Description.Text))
                {
                    await DisplayAlert("Error", "Please enter Description", "Ok");
                    Description.Focus();
                    return;
                }
                else if (string.IsNullOrEmpty(UOM.Text))
                {
                    await DisplayAlert("Error", "Please enter UOM", "Ok");
                    UOM.Focus();
                    return;
                }
                else if (string.IsNullOrEmpty(catnamepick.SelectedItem?.ToString()))
                {
                    await DisplayAlert("Error", "Please enter catname", "Ok");
                    catnamepick.Focus();
                    return;
                }
                System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler());
                string fileURL = "";
                string imgname2 = "";
                // Builds the path \attch\Items, which is sent as imagepath.
                fileURL = "\\"+"attch\\Items";
                // Falls back to the name "a" when no image name is shown.
                if(string.IsNullOrEmpty(imgname.Text))
                {
                    imgname2 = "a";
                }
                else
                {
                    imgname2=imgname.Text;
                }
                // Each value goes through Uri.EscapeDataString, so spaces or '&' in user input
                // cannot split or corrupt the query string. Null optional values become "".
                var statusResult = await client.GetStringAsync("http://app-server.example:42143/Items/newitem?itemname=" + Uri.EscapeDataString(ItemName.Text) + "&description=" + Uri.EscapeDataString(Description.Text) + "&category=" + Uri.EscapeDataString(catnamepick.SelectedItem.ToString()) + "&subcategory=" + Uri.EscapeDataString(subcatname.SelectedItem?.ToString() ?? "") + "&Uom=" + Uri.EscapeDataString(UOM.Text) + "&itemtype=" + Uri.EscapeDataString(itemtypeh.SelectedItem?.ToString() ?? "") + "&createdby=" + Uri.EscapeDataString(UserIDH ?? "") + "&imagename=" + Uri.EscapeDataString(imgname2) + "&imagepath=" + Uri.EscapeDataString(fileURL));
                // Expects a JSON array of InsertExec. Each entry whose Success is "1" pushes
                // MainPage. The first entry with any other value shows an alert and ends the loop.
                // An empty array leads to neither navigation nor alert.
                var results = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.InsertExec>>(statusResult);
                for (int i = 0; i < results.Count; i++)
                {
                    if (results[i].Success == "1")
                    {
                        // MainPage receives empty strings for its first three arguments, and only
                        // the stored category.
                        await Navigation.PushAsync(new MainPage("", "","",mcategoryh), true);
                    }
                    else
                    {
                        await DisplayAlert("Notification", "Error", "Ok");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        /// <summary>
        /// Needs a selected category first; otherwise the image name label shows a prompt and
        /// nothing is picked. The multipart post carries the file as "image", the category as
        /// "uname" and the file name as "path".
        /// </summary>
        private async void imgupload_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(catnamepick.SelectedItem?.ToString()))
            {
                this.imgname.Text = "Please provid category name !";
            }
            else
            {
                try
                {
                    var result = await Xamarin.Essentials.FilePicker.PickAsync();
                    if (result != null)
                    {
                        System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
                        var request = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, "http://app-server.example:42143/items/document");
                        var content = new System.Net.Http.MultipartFormDataContent();
                        // The picked file's stream is sent as the body of the "image" part under
                        // its original file name.
                        content.Add(new System.Net.Http.StreamContent(await result.OpenReadAsync()), "image", result.FileName);
                        content.Add(new System.Net.Http.StringContent(catnamepick.SelectedItem.ToString()), "uname");
                        content.Add(new System.Net.Http.StringContent(result.FileName), "path");
                        request.Content = content;
                        var response = await client.SendAsync(request);
                        // Throws on a non-2xx status, so the catch block writes the error into the
                        // label. The label and preview are updated only after a successful upload.
                        response.EnsureSuccessStatusCode();
                        var body = await response.Content.ReadAsStringAsync();
                        imgname.Text = result.FileName;
                        // Shows the local copy of the picked file as the preview, not anything
                        // returned by the server.
                        catimg.Source = result.FullPath;
                    }
                }
                catch (Exception ex)
                {
                    imgname.Text = ex.Message;
                }
            }
        }
        //Picker itemtype 
        public System.Collections.ObjectModel.ObservableCollection<String> itemtypelist { get; set; }
        /// <summary>
        /// Fetches the item types and copies each row's RESULT string into a new collection. That
        /// collection then becomes the picker's ItemsSource, so each call replaces the list rather
        /// than adding to it. Failures are shown as an alert.
        /// </summary>
        public async void itemtype()
        {
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler());
            try
            {
                var content = await client.GetStringAsync("http://app-server.example:42143/items/getittype");
                var results = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Valresult>>(content);
                itemtypelist = new System.Collections.ObjectModel.ObservableCollection<string>();
                foreach (var row in results)
                {
                    itemtypelist.Add(row.RESULT);
                }
                itemtypeh.ItemsSource = itemtypelist;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        //Picker Category
        public System.Collections.ObjectModel.ObservableCollection<String> categorylist { get; set; }
        /// <summary>
        /// Works the same way as itemtype, filling the category picker from its own endpoint.
        /// </summary>
        public async void category()
        {
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler());
            try
            {
                var content = await client.GetStringAsync("http://app-server.example:42143/items/getcatlist");
                var results = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Valresult>>(content);
                categorylist = new System.Collections.ObjectModel.ObservableCollection<string>();
                foreach (var row in results)
                {
                    categorylist.Add(row.RESULT);
                }
                catnamepick.ItemsSource = categorylist;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }
        //Picker Subcategory
        public System.Collections.ObjectModel.ObservableCollection<String> subcategorylist { get; set; }
        /// <summary>
        /// Called each time the category changes. It escapes the category name into the query and
        /// replaces the subcategory picker's list with the rows returned for it.
        /// </summary>
        public async void subcategory(string categoryt)
        {
            System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler());
            try
            {
                var content = await client.GetStringAsync("http://app-server.example:42143/items/getsubcatlist?category=" + Uri.EscapeDataString(categoryt));
                var results = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Models.Valresult>>(content);
                subcategorylist = new System.Collections.ObjectModel.ObservableCollection<string>();
                foreach (var row in results)
                {
                    subcategorylist.Add(row.RESULT);
                }
                subcatname.ItemsSource = subcategorylist;
            }
            catch (Exception ex)
            {
                await DisplayAlert("Faild", ex.Message, "OK");
            }
        }

        /// <summary>
        /// Reloads the subcategory list for the category now selected in the picker.
        /// </summary>
        private void catnameh_SelectedIndexChanged(object sender, EventArgs e)
        {
            subcategory(catnamepick.SelectedItem.ToString());
        }
    }
}
