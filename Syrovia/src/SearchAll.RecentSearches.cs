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
        private static string EncodeQuery(object value)
        {
            return Uri.EscapeDataString(value?.ToString() ?? string.Empty);
        }

        private async void ListView_ItemSelectedItems(object sender, SelectionChangedEventArgs e)
        {
            string searchtype = (e.CurrentSelection.FirstOrDefault() as Getrecentsearch)?.searchtype;
            string recentsearch = (e.CurrentSelection.FirstOrDefault() as Getrecentsearch)?.recentsearch;
            string regid = (e.CurrentSelection.FirstOrDefault() as Getrecentsearch)?.regid.ToString();
            HttpClient uvres = new HttpClient(new HttpClientHandler());
            string CookID = CrossDeviceInfo.Current.Id;
            if (searchtype.ToUpper().Contains("REST"))
            {
                filtypeh = "Rest";
                var uurrss = await uvres.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EncodeQuery(regid) + "&searchtype=" + EncodeQuery(filtypeh) + "&recentsearch=" + EncodeQuery(recentsearch) + "&cookid=" + EncodeQuery(CookID) + "&uname=" + EncodeQuery(UserIDH) + "");
                var aulresult = JsonConvert.DeserializeObject<List<Valresult>>(uurrss);

                var openorcl = await uvres.GetStringAsync("http://api.example:42143/items/restopen?regid=" + EncodeQuery(regid) + "");
                var joccli = JsonConvert.DeserializeObject<List<Valresult>>(openorcl);
                if (joccli[0].RESULT == "Closed")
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
                var uurrss = await uvres.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EncodeQuery(regid) + "&searchtype=" + EncodeQuery(filtypeh) + "&recentsearch=" + EncodeQuery(recentsearch) + "&cookid=" + EncodeQuery(CookID) + "&uname=" + EncodeQuery(UserIDH) + "");
                var aultss = JsonConvert.DeserializeObject<List<Valresult>>(uurrss);
                await Navigation.PushAsync(new ItemRest(UserIDH, recentsearch,lath,longth,mcategoryh));
            }
        }

        private async void ListView_ItemSelectedItemss(object sender, SelectionChangedEventArgs e)
        {
            string searchtype = (e.CurrentSelection.FirstOrDefault() as Getsearchlist)?.searchtype;
            string recentsearch = searchdet.Text;
            string regid = (e.CurrentSelection.FirstOrDefault() as Getsearchlist)?.refid.ToString();
            HttpClient uvres = new HttpClient(new HttpClientHandler());
            string CookID = CrossDeviceInfo.Current.Id;
            if (searchtype.ToUpper().Contains("REST"))
            {
                filtypeh = "Rest";
                var uurrss = await uvres.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EncodeQuery(regid) + "&searchtype=" + EncodeQuery(filtypeh) + "&recentsearch=" + EncodeQuery(recentsearch) + "&cookid=" + EncodeQuery(CookID) + "&uname=" + EncodeQuery(UserIDH) + "&mcategory=" + EncodeQuery(mcategoryh));
                var aulresult = JsonConvert.DeserializeObject<List<Valresult>>(uurrss);

                var openorcl = await uvres.GetStringAsync("http://api.example:42143/items/restopen?regid=" + EncodeQuery(regid) + "");
                var joccli = JsonConvert.DeserializeObject<List<Valresult>>(openorcl);
                if (joccli[0].RESULT == "Closed")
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
                var uurrss = await uvres.GetStringAsync("http://api.example:42143/items/recentsearchupd?regid=" + EncodeQuery(regid) + "&searchtype=" + EncodeQuery(filtypeh) + "&recentsearch=" + EncodeQuery(recentsearch) + "&cookid=" + EncodeQuery(CookID) + "&uname=" + EncodeQuery(UserIDH) + "&mcategory=" + EncodeQuery(mcategoryh));
                var aultss = JsonConvert.DeserializeObject<List<Valresult>>(uurrss);
                await Navigation.PushAsync(new ItemRest(UserIDH, recentsearch,lath,longth,mcategoryh));
            }
        }
    }
}
