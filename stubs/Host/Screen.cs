// Stand-in for the Android head and the Xamarin.Forms platform, on a text screen: starts the app on its UI thread as
// MainActivity does (Forms.Init, LoadApplication(new App())), carries out a user's commands, waits after each until
// the app has settled (Pending) and prints what the phone shows: the page, popups, alerts, the URIs opened and the
// SMS and e-mails that the backend replacement's gateway received. Program.cs (the REPL) and the tests drive it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.StandIn;

namespace Syrovia.Host
{
    public sealed class Screen : IDisposable
    {
        public const string Help =
            "tap <target>             tap an element: x:Name or field name, visible text, image file (user.png),\n" +
            "                         or <list> <n> [<name or text>] for the n-th item of a list,\n" +
            "                         or <text> <n> for the n-th of the elements reading <text> (EDIT 2)\n" +
            "type <target> <text>     type into an entry, editor or search bar (replaces its text)\n" +
            "select <list> <n>        select the n-th item of a list, carousel or picker\n" +
            "answer <button>          press a button of the oldest alert or action sheet\n" +
            "back                     the hardware back button\n" +
            "location <lat>,<lon>     set the phone's last known location ('location none': no fix)\n" +
            "pin <label>              tap a map pin\n" +
            "wait <seconds>           let time pass (the app's timers and delays)\n" +
            "screen                   print the screen again\n" +
            "help                     this list\n" +
            "quit                     close the app\n";

        readonly UiThread ui = new UiThread();
        readonly HttpClient outbox = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly string outboxUrl;
        int urisSeen;
        long outboxSeen;

        Screen()
        {
            var port = Environment.GetEnvironmentVariable("SYROVIA_BACKEND_PORT");
            outboxUrl = "http://127.0.0.1:" + (string.IsNullOrEmpty(port) ? "42143" : port) + "/__outbox?after=";
        }

        // Starts the app as the Android head does, on a new UI thread; the phone's settings (Phone) are as they are.
        public static Screen Start()
        {
            var screen = new Screen();
            Forms.Init();
            Phone.MainThread = screen.ui;
            screen.urisSeen = Phone.OpenedUris.Count;
            screen.ReadOutbox();
            screen.ui.Invoke(() => screen.Raise(() => Phone.LoadApplication(new App())));
            return screen;
        }

        // Sets the phone's last known location from "lat,lon", or none from "none".
        public static void SetLocation(string text)
        {
            var parts = text.Trim().Split(',');
            if (text.Trim() == "none")
                Phone.LastKnownLocation = null;
            else if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                Phone.SetLocation(latitude, longitude);
            else
                throw new Refusal("a location is <lat>,<lon> (like 12.9352,77.6245) or none");
        }

        // Waits until the app has settled, then prints the screen and what happened since the last print.
        public string Look()
        {
            var text = new StringBuilder();
            if (!Pending.Settle())
                text.AppendLine("-- the app is still busy after " + Pending.Bound.TotalSeconds + " s (" + Pending.Count + " pending)");
            foreach (var e in ui.TakeCrashes())
                text.AppendLine("!! Syrovia has stopped: " + e.GetType().Name + ": " + e.Message + AppFrame(e));
            text.Append(ui.Invoke(PrintPhone));
            var uris = Phone.OpenedUris;
            foreach (var uri in uris.Skip(urisSeen))
                text.AppendLine("-- opened: " + uri);
            urisSeen = uris.Count;
            text.Append(ReadOutbox());
            return text.ToString();
        }

        // Carries out one command and returns what the screen then shows, or one line saying why it could not.
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.FirstOrDefault() ?? "";
            var argument = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (verb)
                {
                    case "tap":
                        ui.Invoke(() => Tap(argument));
                        break;
                    case "type":
                        ui.Invoke(() => Type(argument));
                        break;
                    case "select":
                        ui.Invoke(() => Select(argument));
                        break;
                    case "answer":
                        ui.Invoke(() => Answer(argument));
                        break;
                    case "back":
                        if (!ui.Invoke(() => Raise(Phone.Back)))
                            return "-- back: nothing handled it (Android would close the app)\n";
                        break;
                    case "location":
                        SetLocation(argument);
                        break;
                    case "pin":
                        ui.Invoke(() => TapPin(argument));
                        break;
                    case "wait":
                        if (!double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                            throw new Refusal("wait takes a number of seconds");
                        Thread.Sleep(TimeSpan.FromSeconds(seconds));
                        break;
                    case "screen":
                    case "":
                        break;
                    case "help":
                        return Help;
                    default:
                        throw new Refusal("unknown command \"" + verb + "\" (help lists them)");
                }
            }
            catch (Refusal refusal)
            {
                return "?? " + refusal.Message + "\n";
            }
            return Look();
        }

        public void Dispose()
        {
            ui.Dispose();
            outbox.Dispose();
        }

        // Runs what the app does on a user's action; what it throws is the app's crash.
        T Raise<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                // Android ends the process when an exception reaches the UI thread unhandled; here
                // it goes to ui.Crash, the action yields its default, and the commands go on.
                ui.Crash(e);
                return default;
            }
        }

        void Raise(Action action) => Raise(() => { action(); return 0; });

        void Tap(string target)
        {
            RefuseWhileAlert();
            var element = Find(target);
            if (element is InputView input)
            {
                Raise(() => input.Focus());
                return;
            }
            // A list row that does not select: the tap lands on the first thing inside that takes taps.
            var rowSelects = element.Parent is ListView || element.Parent is SelectableItemsView list && list.SelectionMode != SelectionMode.None;
            if (!rowSelects && ScreenTree.ItemsOf(element.Parent)?.Contains(element) == true)
            {
                // A finger lands on one point of the row; here the tap goes to the first element
                // inside the row, in screen order, that takes taps.
                element = Current().Touchable.Select(s => s.Element).FirstOrDefault(e => IsInside(e, element) && TakesTaps(e)) ?? element;
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                if (TakesTaps(e))
                {
                    // Android ignores a tap on a disabled view without a word; here the command is
                    // refused with this message instead.
                    if (!((View)e).IsEnabled)
                        throw new Refusal("\"" + target + "\" is disabled");
                    Raise(() => Press((View)e));
                    return;
                }
                // A tap on a list row that nothing inside takes selects it, as the list view does.
                if (e.Parent is SelectableItemsView itemsView && itemsView.SelectionMode != SelectionMode.None && itemsView.RealizedItems.Contains(e))
                {
                    Raise(() => itemsView.SelectedItem = e.BindingContext);
                    return;
                }
                if (e.Parent is ListView listView)
                {
                    Raise(() => listView.SendItemTapped(e.BindingContext));
                    return;
                }
            }
            throw new Refusal("\"" + target + "\" does nothing when tapped");
        }

        static bool TakesTaps(Element element)
        {
            return element is Button || element is ImageButton || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        static void Press(View view)
        {
            if (view is Button button)
                button.SendClicked();
            else if (view is ImageButton imageButton)
                imageButton.SendClicked();
            else
            {
                foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    recognizer.SendTapped(view);
            }
        }

        void Type(string argument)
        {
            RefuseWhileAlert();
            var words = argument.Split(' ');
            var targetWords = words.Length >= 3 && int.TryParse(words[1], out _) ? 3 : 1;
            var target = string.Join(" ", words.Take(targetWords));
            var text = string.Join(" ", words.Skip(targetWords));
            if (!(Find(target) is InputView input))
                throw new Refusal("\"" + target + "\" is not a field to type into");
            Raise(() =>
            {
                input.Focus();
                // One assignment, so the app sees a single text change, where a phone's keyboard
                // changes the text once for each key typed.
                input.Text = text;
            });
        }

        void Select(string argument)
        {
            RefuseWhileAlert();
            var words = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 2 || !int.TryParse(words[1], out var number))
                throw new Refusal("select takes a list and a number: select restlist 2");
            var shows = Current();
            var tree = shows.Tree;
            var list = shows.Touchable.Select(s => s.Element).FirstOrDefault(e => (ScreenTree.ItemsOf(e) != null || e is Picker) && tree.NameOf(e) == words[0])
                ?? throw new Refusal("no list \"" + words[0] + "\" on the screen");
            var count = list is Picker picker ? picker.ItemsSource?.Count ?? 0 : ScreenTree.ItemsOf(list).Count;
            if (number < 1 || number > count)
                throw new Refusal(words[0] + " has " + count + " items");
            var item = list is Picker ? null : ScreenTree.ItemsOf(list)[number - 1];
            switch (list)
            {
                case Picker p:
                    Raise(() => p.SelectedIndex = number - 1);
                    break;
                case SelectableItemsView itemsView:
                    Raise(() => itemsView.SelectedItem = item.BindingContext);
                    break;
                case ListView listView:
                    Raise(() => listView.SendItemTapped(item.BindingContext));
                    break;
                case CarouselViewControl carousel:
                    Raise(() => carousel.Position = number - 1);
                    break;
                default:
                    throw new Refusal(words[0] + " has no selection");
            }
        }

        void Answer(string button)
        {
            var alert = Phone.Alerts.FirstOrDefault() ?? throw new Refusal("no alert is waiting");
            var pressed = alert.Buttons.FirstOrDefault(b => b == button)
                ?? alert.Buttons.FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase))
                ?? throw new Refusal("the alert has no button \"" + button + "\" (it has " + string.Join(", ", alert.Buttons) + ")");
            Raise(() => alert.Answer(pressed));
        }

        void TapPin(string label)
        {
            RefuseWhileAlert();
            var pin = Current().Touchable.Select(s => s.Element).OfType<Map>().SelectMany(m => m.Pins)
                .FirstOrDefault(p => string.Equals(p.Label, label, StringComparison.OrdinalIgnoreCase))
                ?? throw new Refusal("no map pin \"" + label + "\" on the screen");
            // The answer on whether to hide the info window is dropped, since no info window is
            // shown here.
            Raise(() => pin.SendMarkerClick());
        }

        static void RefuseWhileAlert()
        {
            var alert = Phone.Alerts.FirstOrDefault();
            if (alert != null)
                throw new Refusal("an alert is waiting (" + alert.Title + "): answer it first");
        }

        // What the phone shows, walked in one order (title bar, content, popups) so that lists are numbered alike
        // for printing and for finding.
        sealed class Shows
        {
            public ScreenTree Tree = new ScreenTree();
            public List<Shown> Title = new List<Shown>();
            public List<Shown> Content = new List<Shown>();
            public List<(BasePopup Popup, List<Shown> Shown)> Popups = new List<(BasePopup, List<Shown>)>();

            // What a tap can reach: the top popup first, then the page.
            public List<Shown> Touchable => (Popups.Count > 0 ? Popups[Popups.Count - 1].Shown : new List<Shown>()).Concat(Title).Concat(Content).ToList();
        }

        static Shows Current()
        {
            var shows = new Shows();
            var page = Phone.CurrentPage;
            if (page != null)
            {
                shows.Tree.LearnNames(page);
                shows.Title = shows.Tree.Walk(TitleView(page));
                shows.Content = shows.Tree.Walk(page);
            }
            foreach (var popup in Phone.Popups)
            {
                shows.Tree.LearnNames(popup);
                shows.Popups.Add((popup, shows.Tree.Walk(popup)));
            }
            shows.Tree.NoteRepeatedButtons(shows.Title.Concat(shows.Content).Concat(shows.Popups.SelectMany(p => p.Shown)));
            return shows;
        }

        // The element a target names: "<list> <n> [<name or text>]", or a name, or a visible text, or "<text> <n>".
        Element Find(string target)
        {
            var shows = Current();
            var tree = shows.Tree;
            var shown = shows.Touchable;
            var asked = target;
            var words = target.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 2 && int.TryParse(words[1], out var number) && shown.Any(s => s.List == words[0]))
            {
                var item = shown.FirstOrDefault(s => s.List == words[0] && s.Number == number)
                    ?? throw new Refusal(words[0] + " has " + shown.Count(s => s.List == words[0]) + " items");
                if (words.Length == 2)
                    return item.Element;
                shown = shown.Where(s => s != item && IsInside(s.Element, item.Element)).ToList();
                target = string.Join(" ", words.Skip(2));
            }
            var elements = shown.Select(s => s.Element).ToList();
            var last = target.LastIndexOf(' ');
            if (last > 0 && int.TryParse(target.Substring(last + 1), out var nth) && nth > 0)
            {
                var same = elements.Where(e => ScreenTree.TextOf(e) == target.Substring(0, last)).ToList();
                if (nth <= same.Count)
                    return same[nth - 1];
            }
            return elements.FirstOrDefault(e => tree.NameOf(e) == target)
                ?? elements.FirstOrDefault(e => ScreenTree.TextOf(e) == target)
                ?? elements.FirstOrDefault(e => string.Equals(ScreenTree.TextOf(e), target, StringComparison.OrdinalIgnoreCase))
                ?? elements.FirstOrDefault(e => ScreenTree.TextOf(e)?.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0)
                ?? throw new Refusal("nothing named or reading \"" + asked + "\" on the screen");
        }

        static bool IsInside(Element element, Element ancestor)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e == ancestor)
                    return true;
            }
            return false;
        }

        static View TitleView(Page page)
        {
            return page.Parent is NavigationPage && NavigationPage.GetHasNavigationBar(page) ? NavigationPage.GetTitleView(page) : null;
        }

        // The page, its popups and alerts, on the UI thread.
        static string PrintPhone()
        {
            var text = new StringBuilder();
            var page = Phone.CurrentPage;
            if (page == null)
                return "== (no page) ==\n";
            var shows = Current();
            var tree = shows.Tree;
            var stack = page.Parent is NavigationPage navigation ? navigation.LogicalChildren.Count : 1;
            var modal = (page.Parent is NavigationPage ? page.Parent : page) != Application.Current.MainPage;
            text.AppendLine("== " + page.GetType().Name + " ==" + (stack > 1 ? "  (" + stack + " on the stack)" : "") + (modal ? "  (modal)" : ""));
            var title = shows.Title.Select(s => tree.Describe(s.Element)).Where(d => d != null).ToList();
            if (title.Count > 0)
                text.AppendLine("title: " + string.Join(" | ", title));
            tree.Print(shows.Content, text);
            foreach (var (popup, shown) in shows.Popups)
            {
                text.AppendLine("-- popup " + popup.GetType().Name + " --");
                tree.Print(shown, text);
            }
            foreach (var alert in Phone.Alerts)
            {
                text.AppendLine("-- " + (alert.IsActionSheet ? "action sheet" : "alert") + ": " + alert.Title
                    + (string.IsNullOrEmpty(alert.Message) ? "" : " / " + alert.Message) + "  " + string.Join(" ", alert.Buttons.Select(b => "[" + b + "]")));
            }
            return text.ToString();
        }

        // New messages of the backend replacement's SMS gateway and e-mail endpoint.
        string ReadOutbox()
        {
            string json;
            try
            {
                json = outbox.GetStringAsync(outboxUrl + outboxSeen).GetAwaiter().GetResult();
            }
            catch (HttpRequestException)
            {
                return "";
            }
            var text = new StringBuilder();
            foreach (var message in JsonDocument.Parse(json).RootElement.EnumerateArray())
            {
                outboxSeen = Math.Max(outboxSeen, message.GetProperty("n").GetInt64());
                var subject = message.GetProperty("subject").GetString();
                text.AppendLine("-- " + message.GetProperty("kind").GetString() + " to " + message.GetProperty("to").GetString() + ": "
                    + (string.IsNullOrEmpty(subject) ? "" : subject + " / ") + message.GetProperty("text").GetString());
            }
            return text.ToString();
        }

        // Where in the app the exception was thrown: its first frame in Syrovia's code.
        static string AppFrame(Exception e)
        {
            var frame = Regex.Match(e.StackTrace ?? "", @"at (Syrovia\.(?!Host\.)[\w.+<>`]+)");
            return frame.Success ? " (in " + frame.Groups[1].Value + ")" : "";
        }

        sealed class Refusal : Exception
        {
            public Refusal(string message) : base(message)
            {
            }
        }
    }
}
