/*
 * Builds the item template for a list that shows two categories per item, each in its own column
 * with an image button and text labels bound to the item's properties. CreateCategoryPairTemplate
 * lays out both columns and stacks them vertically in one layout, calling TemplateImageButton for
 * each picture and CreateCategoryLabel for each bound label. The two columns differ only in
 * binding paths, right margin, which labels start hidden and a fixed "General Store" label that
 * only the first column carries.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Plugin.DeviceInfo;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Syrovia
{
    public partial class SearchAll : ContentPage
    {

        private DataTemplate CreateCategoryPairTemplate()
        {
            // The factory runs for every cell the list creates, so each item gets its own
            // controls, and their bindings resolve against that item's data.
            return new DataTemplate(() =>
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                var firstColumn = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 15, 0)
                };
                // The button binds to "cat1" and "img1", the same category path that the name
                // label below uses.
                firstColumn.Children.Add(TemplateImageButton("cat1", "img1"));
                // This hidden label has fixed text and no binding, so it holds the same value for
                // every item.
                firstColumn.Children.Add(new Label
                {
                    StyleId = "mcattype",
                    Text = "General Store",
                    IsVisible = false
                });

                var firstName = CreateCategoryLabel("cat1", LayoutOptions.FillAndExpand);
                firstName.StyleId = "subcat";
                firstName.HorizontalTextAlignment = TextAlignment.Center;
                firstName.WidthRequest = 100;
                firstColumn.Children.Add(firstName);

                // Unlike the second column's status label, this one starts hidden, so only the
                // second status is shown unless something changes IsVisible later.
                var firstStatus = CreateCategoryLabel("sta1", LayoutOptions.CenterAndExpand);
                firstStatus.StyleId = "reststa";
                firstStatus.WidthRequest = 100;
                firstStatus.IsVisible = false;
                firstColumn.Children.Add(firstStatus);

                var firstRegId = CreateCategoryLabel("regid1", LayoutOptions.CenterAndExpand);
                firstRegId.StyleId = "regid";
                firstRegId.IsVisible = false;
                firstColumn.Children.Add(firstRegId);

                row.Children.Add(firstColumn);

                // Only the right margin differs from the first column: 5 here against 15 there.
                var secondColumn = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                secondColumn.Children.Add(TemplateImageButton("cat2", "img2"));

                var secondName = CreateCategoryLabel("cat2", LayoutOptions.FillAndExpand);
                secondName.StyleId = "subcat";
                secondName.HorizontalTextAlignment = TextAlignment.Center;
                secondName.WidthRequest = 100;
                secondColumn.Children.Add(secondName);

                var secondStatus = CreateCategoryLabel("sta2", LayoutOptions.CenterAndExpand);
                secondStatus.StyleId = "reststa";
                secondStatus.WidthRequest = 100;
                secondColumn.Children.Add(secondStatus);

                var secondRegId = CreateCategoryLabel("regid2", LayoutOptions.CenterAndExpand);
                secondRegId.StyleId = "regid";
                secondRegId.IsVisible = false;
                secondColumn.Children.Add(secondRegId);

                row.Children.Add(secondColumn);

                return row;
            });
        }

        /// <summary>
        /// Gives every bound label the same font, size and HTML text type, and leaves StyleId,
        /// width and visibility to the caller.
        /// </summary>
        private Label CreateCategoryLabel(string path, LayoutOptions horizontalOptions)
        {
            var label = new Label
            {
                FontSize = 15,
                FontFamily = "Montserrat",
                HorizontalOptions = horizontalOptions,
                TextType = TextType.Html
            };
            // The path is resolved against the cell's binding context, and with TextType.Html the
            // bound text is rendered as HTML markup.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
