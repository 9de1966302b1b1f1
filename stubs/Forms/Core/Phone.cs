// Stand-in for what the phone's OS and the Forms platform hold: the UI thread, alerts and action sheets waiting for
// an answer, popups shown, URIs opened, the device id, the last known location, the file the picker returns, the
// focused field and which page is on screen. The host (stubs/Host) reads and drives the phone through this class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;

namespace Xamarin.Forms.StandIn
{
    public static class Phone
    {
        static readonly List<Alert> alerts = new List<Alert>();
        static readonly List<BasePopup> popups = new List<BasePopup>();
        static readonly List<string> openedUris = new List<string>();
        static Page shownPage;
        static bool running;

        static Phone()
        {
            Reset();
        }

        // The UI thread: Device.BeginInvokeOnMainThread posts here (runs inline while it is null).
        public static SynchronizationContext MainThread { get; set; }

        public static string DeviceId { get; set; }

        // What Geolocation.GetLastKnownLocationAsync answers: null until a fix is set.
        public static Location LastKnownLocation { get; set; }

        // The file FilePicker.PickAsync returns (a full path); null means the user cancels the picker.
        public static string PickedFile { get; set; }

        // Alerts and action sheets waiting for an answer, oldest first.
        public static IReadOnlyList<Alert> Alerts
        {
            get
            {
                lock (alerts)
                    return alerts.ToList();
            }
        }

        // Popups on screen, the top one last.
        public static IReadOnlyList<BasePopup> Popups
        {
            get
            {
                lock (popups)
                    return popups.ToList();
            }
        }

        // URIs opened in the browser, the dialer (tel:) or another app, in order.
        public static IReadOnlyList<string> OpenedUris
        {
            get
            {
                lock (openedUris)
                    return openedUris.ToList();
            }
        }

        public static VisualElement FocusedElement { get; internal set; }

        internal static Dictionary<string, string> Preferences { get; } = new Dictionary<string, string>();

        // The page on screen: the top modal page, else the main page, down through navigation pages.
        public static Page CurrentPage
        {
            get
            {
                var app = Application.Current;
                var page = app?.ModalStack.LastOrDefault() ?? app?.MainPage;
                while (page is NavigationPage navigationPage)
                    page = navigationPage.CurrentPage;
                return page;
            }
        }

        // Starts the application as the Android head's LoadApplication does: OnStart, then the first page appears.
        public static void LoadApplication(Application application)
        {
            Application.Current = application;
            application.SendStart();
            running = true;
            UpdateShownPage();
        }

        // The hardware back button: closes the top alert or popup, else goes to the page (which may pop).
        // False when nothing handled it, where Android would close the app.
        public static bool Back()
        {
            var alert = Alerts.LastOrDefault();
            if (alert != null)
            {
                alert.Answer(alert.Cancel);
                return true;
            }
            var popup = Popups.LastOrDefault();
            if (popup != null)
            {
                popup.LightDismiss();
                return true;
            }
            var app = Application.Current;
            var modal = app?.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed())
                    app.PopModal();
                return true;
            }
            return app?.MainPage?.SendBackButtonPressed() ?? false;
        }

        // Sets the device's last known location.
        public static void SetLocation(double latitude, double longitude)
        {
            LastKnownLocation = new Location(latitude, longitude);
        }

        // Back to a phone as installed: settings from the environment, nothing shown, opened or pending.
        public static void Reset()
        {
            lock (alerts)
                alerts.Clear();
            lock (popups)
                popups.Clear();
            lock (openedUris)
                openedUris.Clear();
            Preferences.Clear();
            FocusedElement = null;
            PickedFile = null;
            shownPage = null;
            running = false;
            DeviceId = Environment.GetEnvironmentVariable("SYROVIA_DEVICE_ID") ?? "device-0001";
            LastKnownLocation = null;
            var location = Environment.GetEnvironmentVariable("SYROVIA_LOCATION");
            if (!string.IsNullOrWhiteSpace(location))
            {
                var parts = location.Split(',');
                SetLocation(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
            }
        }

        internal static Task<string> ShowAlert(Alert alert)
        {
            lock (alerts)
                alerts.Add(alert);
            return alert.Result;
        }

        internal static void RemoveAlert(Alert alert)
        {
            lock (alerts)
                alerts.Remove(alert);
        }

        internal static void ShowPopup(BasePopup popup)
        {
            lock (popups)
                popups.Add(popup);
        }

        internal static void RemovePopup(BasePopup popup)
        {
            lock (popups)
                popups.Remove(popup);
        }

        internal static void Open(string uri)
        {
            lock (openedUris)
                openedUris.Add(uri);
        }

        // Tells the page that left the screen and the one that came on it, once the application is running.
        internal static void UpdateShownPage()
        {
            if (!running)
                return;
            var page = CurrentPage;
            if (page == shownPage)
                return;
            var old = shownPage;
            shownPage = page;
            FocusedElement?.Unfocus();
            old?.SendDisappearing();
            page?.SendAppearing();
        }
    }

    // An alert (DisplayAlert) or action sheet (DisplayActionSheet) waiting for the user to press one of its buttons.
    public sealed class Alert
    {
        readonly TaskCompletionSource<string> answer = new TaskCompletionSource<string>();

        internal Alert(Page page, string title, string message, string accept, string cancel, string destruction, string[] buttons)
        {
            Page = page;
            Title = title;
            Message = message;
            Accept = accept;
            Cancel = cancel;
            Destruction = destruction;
            IsActionSheet = buttons != null;
            var all = new List<string>();
            if (buttons != null)
                all.AddRange(buttons);
            foreach (var button in new[] { destruction, accept, cancel })
            {
                if (button != null)
                    all.Add(button);
            }
            Buttons = all;
        }

        public Page Page { get; }
        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public string Destruction { get; }
        public bool IsActionSheet { get; }

        // The buttons as shown: an action sheet's choices, then destruction, accept and cancel.
        public IReadOnlyList<string> Buttons { get; }

        internal Task<string> Result => answer.Task;

        // Presses a button (null dismisses without one); the app's awaited DisplayAlert/DisplayActionSheet completes.
        public void Answer(string button)
        {
            if (button != null && !Buttons.Contains(button))
                throw new ArgumentException($"The alert has no button \"{button}\"", nameof(button));
            Phone.RemoveAlert(this);
            answer.TrySetResult(button);
        }
    }
}
