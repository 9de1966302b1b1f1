/*
 * Shows a placed order and gives the user a one-minute window in which to cancel it. The
 * constructor starts three unawaited async fetches for the item list, the totals and the order
 * header, and each fills its own labels when it completes. It also starts a one-second timer that
 * swaps a countdown image, and a 60-second delay that returns to the main page if this page is
 * still on top. Confirming a cancel stops the timer, calls the server, and on success opens the
 * main page. The user, location and category values are passed on to every page this one opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Syrovia.Models;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CancelOrder : ContentPage
	{
		/// <summary>
		/// Elapsed fires off the UI thread, so every UI change it makes goes through
		/// Device.BeginInvokeOnMainThread.
		/// </summary>
		System.Timers.Timer timer;

		int hours;
		int mins;
		/// <summary>
		/// Counts elapsed one-second ticks from zero and is changed only by Timer_Elapsed.
		/// </summary>
		int secs;
		int milliseconds;
		public string UserIDH { get; set; }
		public string ordnoh { get; set; }
		public string regidh { get; set; }
		public string lath { get; set; }
		public string longth { get; set; }
		public string mcategoryh { get; set; }	
		public CancelOrder(string uname, string ordno, string lat, string longt, string mcategory)
		{
			InitializeComponent();
			UserIDH = uname;
			ordnoh = ordno;
			mcategoryh = mcategory;
			lath = lat;
			longth = longt;
			// These async void calls are not awaited, so they run concurrently and may fill the
			// labels in any order; each one reports its own failure in an alert.
			this.getcartsum(ordnoh);
			this.getcartsumord(ordnoh);
			this.getorder(ordnoh);
			ordet.Text = "ORDER #" + ordnoh;
			timer = new System.Timers.Timer();
			timer.Interval = 1000;

			timer.Elapsed += Timer_Elapsed;
			timer.Start();
			navpt();
			this.ShowPopup(new OrderConfirmed(UserIDH, ordnoh, lath, longth, mcategoryh));
		}
		protected override bool OnBackButtonPressed()
		{
			// Returning true swallows the hardware back button, so the page can be left only
			// through its buttons or the timed redirect.
			return true;
		}
		private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			
			secs++;

			// On the 60th tick the timer stops and the countdown image is hidden.
			if (secs > 59)
			{
				timer.Stop();
				Device.BeginInvokeOnMainThread(() => timerimg.IsVisible = false);

			}
			// The thresholds are checked in ascending order, so the last match wins; at secs 45
			// the image passes through t50, t40, t30 and ends on t20. Up to 10 seconds, the image
			// set in XAML stays in place.
			Device.BeginInvokeOnMainThread(() => {
				if (secs > 10)
				{
					timerimg.Source="t50.png";

				}
				if (secs > 20)
				{

					timerimg.Source = "t40.png";
				}
				if (secs > 30)
				{
					timerimg.Source = "t30.png";

				}
				if (secs > 40)
				{
					timerimg.Source = "t20.png";

				}
				if (secs > 50)
				{
					timerimg.Source = "t10.png";

				}
				if (secs > 57)
				{
					timerimg.Source = "t0.png";

				}

			});
		}
		public async void navpt()
        {
			await Task.Delay(60000);
			timer.Stop();
			// This navigates only if the page is still on top, so no second page is pushed when
			// the user has already moved on.
			if (Navigation.NavigationStack.LastOrDefault() == this)
				await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
 
		}
		private void UserImageButton_Clicked(object sender, EventArgs e)
		{
			// Only an empty ID opens the login page; a null ID is not equal to "" and so goes to
			// the profile page.
			if (UserIDH == "")
			{
				Navigation.PushAsync(new LoginPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
			}
			else
			{
				Navigation.PushAsync(new ProfileInfo(UserIDH, lath, longth, mcategoryh));
			}

		}
		public async void getcartsum(string ordno)
		{

			try
			{
				var clientitm = new HttpClient(new HttpClientHandler());
				var resulti = await clientitm.GetStringAsync("http://orders.example:42143/items/getorddet?ordno=" + ordno);
				List<Getorddet> datai = JsonConvert.DeserializeObject<List<Getorddet>>(resulti);
				BindableLayout.SetItemsSource(itemsview, datai);
			}
			catch (Exception ex)
			{
				await DisplayAlert("Faild", ex.Message, "OK");
			}

		}
		public async void getorder(string ordno)
		{
			try
			{
				var client = new HttpClient(new HttpClientHandler());
				var result = await client.GetStringAsync("http://orders.example:42143/items/getorder?ordno=" + ordno);
				List<Getorder> data = JsonConvert.DeserializeObject<List<Getorder>>(result);

				// Each row overwrites the same labels, so with several rows the last one is shown.
				for (int i = 0; i < data.Count; i++)
				{
					Getorder order = data[i];
					entityname.Text = order.entityname;
					eadd.Text = order.entityaddresss;
					regidh = order.regid;
					delname.Text = order.delvertoname;
					dadd.Text = order.delvertoadd;
					orderstatus.Text = order.orderstatus;

					if(order.orderstatus =="Delivered")
					{
						orddeldet.IsVisible = true;
						// If the parse fails, the exception is caught below and shown in an alert.
						// The text then shows the full month name, the day, the year and the
						// 12-hour time with AM or PM.
						DateTime deldate = Convert.ToDateTime(order.deltime);
						orddeldate.Text = "Delivered on : " + deldate.ToString("MMMM dd yyyy hh:mm tt");
						orddelby.Text = "by " + order.delby;

					}
					else
					{
						orddeldet.IsVisible = false;
					}
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("Faild", ex.Message, "OK");
			}

		}
		private void proceed_Clicked(object sender, EventArgs e)
		{
			Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
		}
		public async void getcartsumord(string ordno)
		{
			try
			{
				var clientsum = new HttpClient(new HttpClientHandler());
				var resultsum = await clientsum.GetStringAsync("http://orders.example:42143/items/getcartsumord?ordno=" + ordno);
				List<Getordcartsumdet> datasum = JsonConvert.DeserializeObject<List<Getordcartsumdet>>(resultsum);
				for (int i = 0; i < datasum.Count; i++)
				{
					Getordcartsumdet sum = datasum[i];

					amount.Text = "₹" + sum.amount.ToString();
					discount.Text = "₹" + sum.totaldiscount.ToString();
					delchgs.Text = "₹" + sum.delcchgs.ToString();
					payable.Text = "₹" + sum.totamount.ToString();
					gstpack.Text = "₹" + sum.gstpack.ToString();
					// Any value other than exactly "Cash On Delivery" is shown as a bank payment.
					if (sum.paymenttype.ToString() == "Cash On Delivery")
					{
						pamenttype.Text = "Paid by cash";

					}
					else
					{
						pamenttype.Text = "Paid Via Bank";
					}
					// For example, 3 items and a total of 250 display as ", 3 Items, ₹250".
					itemdet.Text = ", " + sum.noofitems.ToString() + " Items, ₹" + sum.totamount.ToString();
				}
			}
			catch (Exception ex)
			{
				await DisplayAlert("Faild", ex.Message, "OK");
			}
		}
		private void ImageButton_Clicked(object sender, EventArgs e)
		{
			timer.Stop();
			Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
		}
		private async void cancel_Clicked(object sender, EventArgs e)
		{
            var client = new HttpClient(new HttpClientHandler());
            if (await DisplayAlert("Alert!", "Do you want to cancel this order ?", "Yes", "No"))
            {
				// The countdown stops once the user confirms, whether or not the cancel later
				// succeeds.
				timer.Stop();
				try
				{
					// The user ID is escaped, and a null ID is sent as empty; the order number is
					// appended as it is.
					var result = await client.GetStringAsync("http://orders.example:42143/items/canorder?uname=" + Uri.EscapeDataString(UserIDH ?? "") + "&ordno=" + ordnoh);
					List<Valresult> data = JsonConvert.DeserializeObject<List<Valresult>>(result);
					// Success requires the first row's RESULT to be "1"; an empty list or any
					// other value counts as not cancelled.
					if (data.Count > 0 && data[0].RESULT == "1")
					{
						await DisplayAlert("Alert!", "Order cancelled successfully", "Ok");
						await Navigation.PushAsync(new MainPage(UserIDH, lath, longth, mcategoryh));
					}
					else
					{
						await DisplayAlert("Alert!", "Order could not be cancelled", "Ok");
					}
				}
				catch (Exception ex)
				{
					await DisplayAlert("Faild", ex.Message, "OK");
				}
			}
		}

		private async void Homebutton_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
		}

        private void Help_Clicked(object sender, EventArgs e)
        {
			Navigation.PushAsync(new Help(UserIDH, lath.ToString(), longth.ToString(), mcategoryh));
		}
		private async void Foodbutton_Clicked(object sender, EventArgs e)
		{
			// The category buttons open the main page with a fixed category in place of the one
			// this page holds.
			await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Food"));
		}

		private async void Meatbutton_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "Meat"));
		}

		private async void Store_Clicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new MainPage(UserIDH, lath.ToString(), longth.ToString(), "General Store"));
		}
	}
}
