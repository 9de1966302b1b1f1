/*
 * Shows and edits the signed-in user's name, phone and email. The constructor stores the login
 * identifier and starts getuserprofile, which fetches the profile by that identifier and fills the
 * three entries. Each field follows the same cycle. Its edit button unhides the update and cancel
 * buttons and enables the entry. Update hides them again, checks the text, and then either sends
 * one GET request with the new value and the identifier, or restores the controls so the user can
 * correct it. Cancel just hides them.
 */
using Syrovia.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfile : ContentPage
    {
        /// <summary>
        /// Login identifier passed in at construction. It keys every request and is compared with
        /// the entered phone and email, so it may hold either one.
        /// </summary>
        public string UserIDH { get; set; }
        public string lath { get; set; }
        public string longth { get; set; }

        public string mcategoryh { get; set; }
        /// <summary>
        /// The properties are set before getuserprofile runs because its request URL reads UserIDH.
        /// </summary>
        public MyProfile(string uname,string lat,string longt,string mcategory)
        {
            InitializeComponent();
            UserIDH = uname;
            lath = lat;
            longth = longt;
            mcategoryh = mcategory;

            // Not awaited, so the constructor returns at once and the entries fill when the
            // response arrives.
            getuserprofile();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            unameupdate.IsVisible = true;
            unamecancel.IsVisible = true;
            username.IsEnabled = true;
        }

        private async void unameupdate_Clicked(object sender, EventArgs e)
        {
            // The controls are locked before the checks. Every rejected branch below turns them
            // back on, while a sent update leaves them locked.
            unameupdate.IsVisible = false;
            unamecancel.IsVisible = false;
            username.IsEnabled = false;
            if (string.IsNullOrEmpty(username.Text))
            {
                await DisplayAlert("Faild", "Username is required", "OK");
                unameupdate.IsVisible =  true;
                unamecancel.IsVisible =  true;
                username.IsEnabled =   true;
            }
            else
            {

                HttpClient client = new HttpClient();
                // Both values are URL-escaped, and a null identifier is sent as an empty uname
                // parameter.
                var response = await client.GetStringAsync("http://api.foodapp.example:42143/items/updprofilename?username=" + Uri.EscapeDataString(username.Text) + "&uname=" + Uri.EscapeDataString(UserIDH ?? string.Empty));

                await DisplayAlert("Faild", "Name updated", "OK");
            }
        }

        private void unamecancel_Clicked(object sender, EventArgs e)
        {
            // Only hides the controls, so the entry keeps whatever text was typed.
            unameupdate.IsVisible = false;
            unamecancel.IsVisible = false;
            username.IsEnabled = false;
        }

        private async void phoneupdate_Clicked(object sender, EventArgs e)
        {
            phoneupdate.IsVisible = false;
            phonecancel.IsVisible = false;
            userphone.IsEnabled = false;
            if (string.IsNullOrEmpty(userphone.Text))
            {
                await DisplayAlert("Faild", "Phone number is required", "OK");
                phoneupdate.IsVisible = true;
                phonecancel.IsVisible = true;
                userphone.IsEnabled = true;
            }
            else if(userphone.Text==UserIDH)
            {
                // An entry equal to the login identifier means the phone is what the user signed
                // in with, so the change is refused here.
                await DisplayAlert("Faild", "Please login with your email to update phone number", "OK");
                phoneupdate.IsVisible = true;
                phonecancel.IsVisible = true;
                userphone.IsEnabled = true;
            }
            else if (userphone.Text.Length == 10) {
                // Only the length is tested. Exactly 10 characters are sent, while 9 or 11, for
                // example, fall to the error branch below.
                HttpClient client = new HttpClient();
                var response = await client.GetStringAsync("http://api.foodapp.example:42143/items/updprofilephone?userphone=" + Uri.EscapeDataString(userphone.Text) + "&uname=" + Uri.EscapeDataString(UserIDH ?? string.Empty));

                await DisplayAlert("Faild", "Phone number updated", "OK");
            }
            else
            {
                await DisplayAlert("Faild", "Phone number must contain 10 numbers", "OK");
                phoneupdate.IsVisible = true;
                phonecancel.IsVisible = true;
                userphone.IsEnabled = true;
            }
        }

        private void phonecancel_Clicked(object sender, EventArgs e)
        {
            phoneupdate.IsVisible = false;
            phonecancel.IsVisible = false;
            userphone.IsEnabled = false;

        }

        private void Button_Clicked_1(object sender, EventArgs e)
        {
            // Opens the phone field for editing, the same way Button_Clicked does for the name.
            phoneupdate.IsVisible = true;
            phonecancel.IsVisible = true;
            userphone.IsEnabled = true;

        }

        private void Button_Clicked_2(object sender, EventArgs e)
        {
            emailupdate.IsVisible = true;
            emailcancel.IsVisible = true;
            useremail.IsEnabled = true;
        }

        private async void emailupdate_Clicked(object sender, EventArgs e)
        {
            emailupdate.IsVisible =  false;
            emailcancel.IsVisible =   false;
            useremail.IsEnabled =    false;
            if (string.IsNullOrEmpty(useremail.Text))
            {
                await DisplayAlert("Faild", "Email is required", "OK");
                emailupdate.IsVisible =  true;
                emailcancel.IsVisible =    true;
                useremail.IsEnabled =     true;
            }
            else if(useremail.Text==UserIDH)
            {
                // Same rule as for the phone: an email equal to the login identifier is the
                // sign-in value and is not changed here.
                await DisplayAlert("Faild", "Please login using your phone number to update email address", "OK");
                emailupdate.IsVisible = true;
                emailcancel.IsVisible = true;
                useremail.IsEnabled = true;
            }
            else
            {
              
                // Beyond being non-empty, the text gets no format check and is sent as typed.
                HttpClient client = new HttpClient();
                var response = await client.GetStringAsync("http://api.foodapp.example:42143/items/updprofileemail?useremail=" + Uri.EscapeDataString(useremail.Text) + "&uname=" + Uri.EscapeDataString(UserIDH ?? string.Empty));

                await DisplayAlert("Faild", "Email updated", "OK");
            }
        }

        private void emailcancel_Clicked(object sender, EventArgs e)
        {
            // Hides the email controls without resetting the entry's text.
            emailupdate.IsVisible =   false;
            emailcancel.IsVisible =   false;
            useremail.IsEnabled =     false;
        }

        public async void getuserprofile()
        {
            HttpClient client = new HttpClient();

            // The identifier is escaped, and a null identifier sends an empty uname.
            var response = await client.GetStringAsync("http://api.foodapp.example:42143/items/getuserprofile?uname="+Uri.EscapeDataString(UserIDH ?? string.Empty));
            var profiles = JsonConvert.DeserializeObject<List<Getuserprofile>>(response);
            // The response is a list, and each entry overwrites the three fields. With several
            // profiles the last one's values stay; an empty list leaves the entries unchanged.
            for (int i = 0; i < profiles.Count; i++)
            {
                Getuserprofile profile = profiles[i];
                username.Text = profile.username.ToString();
                userphone.Text = profile.userphone.ToString();
                useremail.Text = profile.useremail.ToString();
            }
        }

    }
    }
