// Stand-in for what a phone's screen shows of a page (its title bar, its content) or a popup: the visible elements
// in tree order, each list item numbered per list, each element named by its x:Name or the field of the page (or app
// view) that holds it. The host prints it and finds in it what a command names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;

namespace Syrovia.Host
{
    // A visible element; an item of a list carries the list's name and its number (from 1).
    sealed class Shown
    {
        public Element Element;
        public Shown Item;
        public string List;
        public int Number;
        public int Depth;
        public bool EmptyList;
    }

    sealed class ScreenTree
    {
        static readonly Assembly FormsAssembly = typeof(Element).Assembly;
        readonly Dictionary<Element, string> names = new Dictionary<Element, string>(ReferenceEqualityComparer.Instance);
        readonly HashSet<string> repeatedButtons = new HashSet<string>();
        int unnamedLists;

        // Learns the names of the elements under the root: the fields of app classes, and the names of each namescope.
        public void LearnNames(Element root)
        {
            if (root == null)
                return;
            if (root.GetType().Assembly != FormsAssembly)
            {
                for (var type = root.GetType(); type.Assembly != FormsAssembly; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(root) is Element element)
                            names.TryAdd(element, Regex.Replace(field.Name, "^<(.*)>k__BackingField$", "$1"));
                    }
                }
            }
            if (NameScope.GetNameScope(root) is NameScope scope)
            {
                foreach (var pair in scope.Names)
                {
                    if (pair.Value is Element element)
                        names.TryAdd(element, pair.Key);
                }
            }
            if (root is Page page)
                LearnNames(NavigationPage.GetTitleView(page));
            foreach (var child in root.LogicalChildren)
                LearnNames(child);
        }

        public string NameOf(Element element)
        {
            return names.TryGetValue(element, out var name) ? name : element.StyleId;
        }

        // Buttons that read the same as another on the screen show their name too, so that each can be told apart.
        public void NoteRepeatedButtons(IEnumerable<Shown> shown)
        {
            var texts = shown.Where(s => s.Item == null).Select(s => s.Element).Where(e => e is Button || e is ImageButton).Select(TextOf);
            repeatedButtons.UnionWith(texts.GroupBy(t => t).Where(g => g.Count() > 1).Select(g => g.Key));
        }

        // The visible elements under the root, in tree order.
        public List<Shown> Walk(Element root)
        {
            var shown = new List<Shown>();
            Walk(root, null, shown);
            return shown;
        }

        void Walk(Element element, Shown item, List<Shown> shown)
        {
            // Only IsVisible hides an element here; a phone also shows nothing for zero opacity,
            // zero size or content scrolled out of view, all of which are still listed.
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;
            var self = new Shown { Element = element, Item = item, Depth = item?.Depth ?? 0 };
            shown.Add(self);
            var items = ItemsOf(element);
            if (items != null && !names.ContainsKey(element))
                names[element] = "list" + ++unnamedLists;
            foreach (var child in element.LogicalChildren)
            {
                var number = items == null ? 0 : items.IndexOf(child) + 1;
                if (number == 0)
                {
                    Walk(child, item, shown);
                    continue;
                }
                var itemShown = new Shown { Element = child, List = NameOf(element), Number = number, Depth = self.Depth + (item == null ? 0 : 1) };
                itemShown.Item = itemShown;
                if (child is VisualElement v && !v.IsVisible)
                    continue;
                shown.Add(itemShown);
                foreach (var grandChild in child.LogicalChildren)
                    Walk(grandChild, itemShown, shown);
            }
            if (items != null && items.Count == 0)
                shown.Add(new Shown { Element = element, Item = item, Depth = self.Depth, EmptyList = true });
        }

        // The item views of a list (CollectionView, ListView, carousel, BindableLayout), or null.
        public static List<Element> ItemsOf(Element element)
        {
            switch (element)
            {
                case ItemsView itemsView:
                    return itemsView.RealizedItems.ToList();
                case ListView listView:
                    return listView.LogicalChildren.ToList();
                case CarouselViewControl carousel:
                    return carousel.LogicalChildren.ToList();
                case Layout<View> layout when BindableLayout.GetItemsSource(layout) != null:
                    return layout.Children.Cast<Element>().ToList();
                default:
                    return null;
            }
        }

        // The text that a user reads on the element, for finding it: a label's or button's text, an image's file name.
        public static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return Clean(label.TextType == TextType.Html ? StripHtml(label.Text) : label.Text);
                case Button button:
                    return Clean(button.Text);
                case ImageButton imageButton:
                    return FileName(imageButton.Source);
                case Image image:
                    return FileName(image.Source);
                case CachedImage cachedImage:
                    return FileName(cachedImage.Source);
                case InputView input:
                    return string.IsNullOrEmpty(input.Text) ? Clean(input.Placeholder) : input.Text;
                default:
                    return null;
            }
        }

        // How the element reads on the screen, or null for what shows nothing (layouts, lines, empty labels).
        public string Describe(Element element)
        {
            var text = TextOf(element);
            switch (element)
            {
                case Label _:
                    return text;
                case Button _:
                case ImageButton _:
                    return "[" + (repeatedButtons.Contains(text) && names.ContainsKey(element) ? names[element] + ": " : "") + text + "]";
                case Image _:
                    return text == null ? null : "(" + text + ")";
                case CachedImage cachedImage:
                    var grey = cachedImage.Transformations.OfType<GrayscaleTransformation>().Any() ? ", grey" : "";
                    return text == null ? null : "(" + text + grey + ")";
                case InputView input:
                    var value = string.IsNullOrEmpty(input.Text) ? (input.Placeholder == null ? "" : "(" + Clean(input.Placeholder) + ")")
                        : input is Entry entry && entry.IsPassword ? new string('•', input.Text.Length) : input.Text;
                    return "<" + NameOf(element) + ": " + value + ">";
                case Switch toggle:
                    return "<" + NameOf(element) + ": " + (toggle.IsToggled ? "on" : "off") + ">";
                case Picker picker:
                    var choices = picker.ItemsSource?.Cast<object>().Select(o => o?.ToString()) ?? new string[0];
                    return "<" + NameOf(element) + ": " + (picker.SelectedItem?.ToString() ?? "-") + " (" + string.Join(" / ", choices) + ")>";
                case WebView webView:
                    // A WebView given a URL source shows as blank here, where the phone would load
                    // and show the page; HTML is reduced to its text with the tags removed.
                    return "web: " + (webView.Source is HtmlWebViewSource html ? Clean(StripHtml(html.Html)) ?? "(blank)" : "(blank)");
                case Map map:
                    return DescribeMap(map);
                default:
                    return null;
            }
        }

        static string DescribeMap(Map map)
        {
            string At(Position p) => p.Latitude.ToString("0.####", CultureInfo.InvariantCulture) + "," + p.Longitude.ToString("0.####", CultureInfo.InvariantCulture);
            var parts = new List<string>();
            var region = map.VisibleRegion;
            parts.Add("map" + (region == null ? "" : " at " + At(region.Center) + " ±" + (region.Radius.Meters / 1000).ToString("0.##", CultureInfo.InvariantCulture) + " km"));
            parts.AddRange(map.Pins.Select(pin => "pin \"" + pin.Label + "\" " + At(pin.Position)));
            parts.AddRange(map.MapElements.OfType<Polyline>().Select(line => "line of " + line.Geopath.Count + " points"));
            return string.Join(" | ", parts);
        }

        // Each visible element on a line, indented; a list item on one line, "[list n]" and its parts joined by " | ".
        public void Print(List<Shown> shown, StringBuilder text)
        {
            var lines = new List<StringBuilder>();
            var itemLines = new Dictionary<Shown, StringBuilder>();
            foreach (var s in shown)
            {
                if (s.EmptyList)
                {
                    // A phone shows the list's EmptyView or nothing at all; here an empty list
                    // prints this line whatever its EmptyView is.
                    lines.Add(new StringBuilder(Indent(s.Item == null ? 0 : s.Depth + 1) + "[" + NameOf(s.Element) + "] (empty)"));
                    continue;
                }
                var description = Describe(s.Element);
                if (s.Item == s)
                {
                    var line = new StringBuilder(Indent(s.Depth) + "[" + s.List + " " + s.Number + "]" + (IsCurrent(s.Element) ? "*" : "") + " ");
                    lines.Add(line);
                    itemLines[s] = line;
                }
                if (description == null)
                    continue;
                if (s.Item == null)
                {
                    lines.Add(new StringBuilder(Indent(s.Depth) + description));
                    continue;
                }
                var itemLine = itemLines[s.Item];
                itemLine.Append(itemLine[itemLine.Length - 1] == ' ' ? "" : " | ").Append(description);
            }
            foreach (var line in lines)
                text.AppendLine(line.ToString().TrimEnd());
        }

        static string Indent(int depth) => new string(' ', 2 + 2 * depth);

        // The carousel's page shown, or the item a list has selected.
        static bool IsCurrent(Element item)
        {
            switch (item.Parent)
            {
                case CarouselViewControl carousel:
                    return carousel.LogicalChildren.ToList().IndexOf(item) == carousel.Position;
                case SelectableItemsView itemsView:
                    return itemsView.SelectedItem != null && Equals(itemsView.SelectedItem, item.BindingContext);
                case ListView listView:
                    return listView.SelectedItem != null && Equals(listView.SelectedItem, item.BindingContext);
                default:
                    return false;
            }
        }

        public static string StripHtml(string html)
        {
            return html == null ? null : WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " "));
        }

        static string Clean(string text)
        {
            var clean = text == null ? "" : Regex.Replace(text, @"\s+", " ").Trim();
            return clean.Length == 0 ? null : clean;
        }

        static string FileName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return Clean(file.File);
                case UriImageSource uri when uri.Uri != null:
                    var name = uri.Uri.Segments.LastOrDefault()?.Trim('/');
                    return string.IsNullOrEmpty(name) ? uri.Uri.ToString() : WebUtility.UrlDecode(name);
                default:
                    return null;
            }
        }
    }
}
