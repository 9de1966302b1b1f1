/*
 * Builds the row layout for search results as a DataTemplate. Each item gets a horizontal row with
 * a circular 70 by 70 cached image on the left and a column of labels on the right. The views bind
 * by property name to the item's refid, imgpath, uname, searchtype and mcategory values, and a tap
 * anywhere on the row goes to ImageButton_Clicked.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace Syrovia
{
    public partial class SearchAll : ContentPage
    {
        private DataTemplate CreateSearchResultTemplate()
        {
            // The lambda runs once for each displayed item, so every row gets its own views and
            // its own tap recognizer instead of sharing instances.
            return new DataTemplate(() =>
            {
                var resultLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // The row, the image holder, the image and the details column all take refid as
                // AutomationId, so the same item identifier can be read from any of them.
                resultLayout.SetBinding(Element.AutomationIdProperty, "refid");

                var tapGesture = new TapGestureRecognizer();
                // The recognizer is attached to the outer row, so a tap on either the image or the
                // text raises the same handler.
                tapGesture.Tapped += ImageButton_Clicked;
                resultLayout.GestureRecognizers.Add(tapGesture);

                var imageLayout = new StackLayout
                {
                    StyleId = "imgbut",
                    Padding = new Thickness(0),
                    WidthRequest = 70,
                    HeightRequest = 70
                };
                imageLayout.SetBinding(Element.AutomationIdProperty, "refid");

                var resultImage = new CachedImage
                {
                    WidthRequest = 70,
                    HeightRequest = 70
                };
                resultImage.SetBinding(Element.AutomationIdProperty, "refid");
                resultImage.SetBinding(CachedImage.SourceProperty, "imgpath");
                // This crops the loaded image to a circle, and the equal 70 width and height
                // requests keep the cropped image round.
                resultImage.Transformations.Add(new CircleTransformation());
                imageLayout.Children.Add(resultImage);
                resultLayout.Children.Add(imageLayout);

                var detailsLayout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(20),
                    StyleId = "dishdet"
                };
                detailsLayout.SetBinding(Element.AutomationIdProperty, "refid");

                var nameLabel = new Label
                {
                    StyleId = "searchname",
                    FontSize = 18,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Unlike the image parts, the name and type labels use uname as their AutomationId
                // rather than refid.
                nameLabel.SetBinding(Element.AutomationIdProperty, "uname");
                nameLabel.SetBinding(Label.TextProperty, "uname");
                detailsLayout.Children.Add(nameLabel);

                var typeLabel = new Label
                {
                    StyleId = "searchtype",
                    FontSize = 14,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                typeLabel.SetBinding(Element.AutomationIdProperty, "uname");
                typeLabel.SetBinding(Label.TextProperty, "searchtype");
                detailsLayout.Children.Add(typeLabel);

                // The category label starts hidden, so its value is bound and carried in the row
                // but not shown.
                var categoryLabel = new Label
                {
                    StyleId = "mcategory",
                    IsVisible = false,
                    FontSize = 14,
                    FontFamily = "Montserrat",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                categoryLabel.SetBinding(Element.AutomationIdProperty, "mcategory");
                categoryLabel.SetBinding(Label.TextProperty, "mcategory");
                detailsLayout.Children.Add(categoryLabel);

                resultLayout.Children.Add(detailsLayout);
                // Only the outer row is returned, and the nested layouts are reached through its
                // Children.
                return resultLayout;
            });
        }
    }
}
