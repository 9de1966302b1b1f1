/*
 * Turns a tap on a search entry into navigation. Each handler reads a search type, a search text
 * and an id, records the choice with a recentsearchupd request keyed by device id and user, then
 * branches. Entries whose type contains "REST" get a restopen check and open the item page, or an
 * alert and the main page if closed. Other entries open the restaurant list for the text. Both
 * handlers set the shared field filtypeh, which goes into the request and the next page.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class SearchAll : ContentPage
    {
        /// <summary>
        /// Handles a tap in the recent-searches list, whose items are Getrecentsearch. The text
        /// passed on is the stored recentsearch.
        /// </summary>
        private async void ListView_ItemSelectedItems(object sender, SelectionChangedEventArgs e)
        {
            string searchtype = (e.CurrentSelection.FirstOrDefault() as Getrecentsearch)?.searchtype;
            string recentsearch = (e.CurrentSelection.FirstOrDefault() as Getrecentsearch)?.recentsearch;
            string regid = (e.CurrentSelection.FirstOrDefault() as Getrecentsearch)?.regid.ToString();
            HttpClient client = new HttpClient(new HttpClientHandler());
            // The device id is sent with the user name so the server can tie the recorded search
            // to this device.
            string CookID = CrossDeviceInfo.Current.Id;
            // The check ignores case. For example, "restaurant" upper-cases to "RESTAURANT", which
            // contains "REST" and takes this branch. A type such as "Category" falls to the SubCat
            // branch.
            if (searchtype.ToUpper().Contains("REST"))
            {
                filtypeh = "Rest";
                // This call is awaited before any page opens. If the request fails, GetStringAsync
                // throws here and navigation does not happen.
                var streamtype = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + QueryValue(regid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(recentsearch) + "&cookid=" + QueryValue(CookID) + "&uname=" + QueryValue(UserIDH) + "");
                var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);

                var streamshopopen = await client.GetStringAsync("http://api.example:42143/items/restopen?regid=" + QueryValue(regid) + "");
                var listshopopen = JsonConvert.DeserializeObject<List<Valresult>>(streamshopopen);
                // Only the first element's RESULT is compared, as an exact case-sensitive match on
                // "Closed". Any other value opens the item page.
                if (listshopopen[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    // The main page is pushed only after the alert is dismissed, because
                    // DisplayAlert is awaited.
                    await Navigation.PushAsync(new MainPage(UserIDH,lath,longth,mcategoryh));
                }
                else
                {
                    await Navigation.PushAsync(new ItemsNew(recentsearch, regid, UserIDH, filtypeh,lath,longth,mcategoryh));
                }
            }
            else
            {
                // Entries that are not restaurants are recorded as "SubCat". The user then goes to
                // a list of restaurants for that text.
                filtypeh = "SubCat";
                var streamtype = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + QueryValue(regid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(recentsearch) + "&cookid=" + QueryValue(CookID) + "&uname=" + QueryValue(UserIDH) + "");
                var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);
                await Navigation.PushAsync(new ItemRest(UserIDH, recentsearch,lath,longth,mcategoryh));
            }
        }

        /// <summary>
        /// Handles a tap in the live suggestion list, whose items are Getsearchlist. The id comes
        /// from refid, and the update request also carries mcategory.
        /// </summary>
        private async void ListView_ItemSelectedItemss(object sender, SelectionChangedEventArgs e)
        {
            string searchtype = (e.CurrentSelection.FirstOrDefault() as Getsearchlist)?.searchtype;
            // The text sent and passed on is what the user typed in searchdet, not the
            // suggestion's own text.
            string recentsearch = searchdet.Text;
            string regid = (e.CurrentSelection.FirstOrDefault() as Getsearchlist)?.refid.ToString();
            HttpClient client = new HttpClient(new HttpClientHandler());
            string CookID = CrossDeviceInfo.Current.Id;
            if (searchtype.ToUpper().Contains("REST"))
            {
                filtypeh = "Rest";
                var streamtype = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + QueryValue(regid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(recentsearch) + "&cookid=" + QueryValue(CookID) + "&uname=" + QueryValue(UserIDH) + "&mcategory=" + QueryValue(mcategoryh));
                var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);

                var streamshopopen = await client.GetStringAsync("http://api.example:42143/items/restopen?regid=" + QueryValue(regid) + "");
                var listshopopen = JsonConvert.DeserializeObject<List<Valresult>>(streamshopopen);
                if (listshopopen[0].RESULT == "Closed")
                {
                    await DisplayAlert("Alert!", "Currently restaurant unvailable to accept order", "Ok");
                    await Navigation.PushAsync(new MainPage(UserIDH,lath,longth,mcategoryh));
                }
                else
                {
                    await Navigation.PushAsync(new ItemsNew(recentsearch, regid, UserIDH, filtypeh,lath,longth,mcategoryh));
                }
            }
            else
            {
                filtypeh = "SubCat";
                var streamtype = await client.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + QueryValue(regid) + "&searchtype=" + QueryValue(filtypeh) + "&recentsearch=" + QueryValue(recentsearch) + "&cookid=" + QueryValue(CookID) + "&uname=" + QueryValue(UserIDH) + "&mcategory=" + QueryValue(mcategoryh));
                var listtype = JsonConvert.DeserializeObject<List<Valresult>>(streamtype);
                // ItemRest receives the typed text, so the restaurant list is filtered by the
                // user's query.
                await Navigation.PushAsync(new ItemRest(UserIDH, recentsearch,lath,longth,mcategoryh));
            }
        }
    }
}
