/*
 * Builds the item template for a category list on a Shell page whose navigation and tab bars are
 * hidden. Each bound item renders two side-by-side category columns, fed by paired properties:
 * cat1/img1/sta1/regid1 and cat2/img2/sta2/regid2. Each column holds a tappable circular image
 * plus labels. Taps on the images go to subimgcat_Clicked, and the two commands run gototag and
 * gotogetall.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using System.Data;

namespace Syrovia
{
    public partial class SearchAll : ContentPage
    {
        #region

        DataTable CategoryList = new DataTable();
        int MainCatNo = 0;
        DataTable SubCategoryList = new DataTable();
        RelativeLayout categoryLayout;

        public string PropertyId;
        public string mainplaceid;


        public ICommand LearnMoreCommand { get; set; }
        public ICommand LearnMoreCommand2 { get; set; }
        public string defaultweb, defaultlat, defaultlong;
        public SearchAll()
        {
            // The commands are assigned before InitializeComponent because these are plain
            // properties with no change notification, so anything bound to them while the page
            // loads must find them already set.
            LearnMoreCommand = new Command(async () => await gototag());
            LearnMoreCommand2 = new Command(async () => await gotogetall());
            InitializeComponent();
            BuildPage();
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
        }

        /// <summary>
        /// The returned DataTemplate builds a new layout each time an item is realised, so every
        /// row gets its own controls and tap recognizers.
        /// </summary>
        DataTemplate CategoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var templateLayout = new StackLayout() { Orientation = StackOrientation.Vertical };

                var firstColumn = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 15, 0) };
                firstColumn.Children.Add(TemplateImageButton("cat1", "img1"));
                // This label has no binding, so every item carries the same hidden "food" value
                // under the StyleId "mcattype".
                firstColumn.Children.Add(new Label { StyleId = "mcattype", Text = "food", IsVisible = false });
                var firstName = TemplateLabel("subcat", "cat1", LayoutOptions.FillAndExpand, 100, true);
                firstName.HorizontalTextAlignment = TextAlignment.Center;
                firstColumn.Children.Add(firstName);
                // The first column's status label is created hidden, while the second column's
                // status label is visible.
                firstColumn.Children.Add(TemplateLabel("reststa", "sta1", LayoutOptions.CenterAndExpand, 100, false));
                // A width of -1 is the Xamarin default meaning no requested width, so this hidden
                // label just carries the region id with the item.
                firstColumn.Children.Add(TemplateLabel("regid", "regid1", LayoutOptions.CenterAndExpand, -1, false));
                templateLayout.Children.Add(firstColumn);

                var secondColumn = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 5, 0) };
                secondColumn.Children.Add(TemplateImageButton("cat2", "img2"));
                var secondName = TemplateLabel("subcat", "cat2", LayoutOptions.FillAndExpand, 100, true);
                secondName.HorizontalTextAlignment = TextAlignment.Center;
                secondColumn.Children.Add(secondName);
                secondColumn.Children.Add(TemplateLabel("reststa", "sta2", LayoutOptions.CenterAndExpand, 100, true));
                secondColumn.Children.Add(TemplateLabel("regid", "regid2", LayoutOptions.CenterAndExpand, -1, false));
                templateLayout.Children.Add(secondColumn);

                return templateLayout;
            });
        }

        StackLayout TemplateImageButton(string catPath, string imgPath)
        {
            // The container acts as the button: both it and its image carry the category value in
            // AutomationId, so whichever element the tap reaches exposes the same identifier.
            var imageButton = new StackLayout() { StyleId = "imgbut", Padding = new Thickness(0), WidthRequest = 70, HeightRequest = 70 };
            imageButton.SetBinding(Element.AutomationIdProperty, new Binding(catPath));
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += subimgcat_Clicked;
            imageButton.GestureRecognizers.Add(tapGestureRecognizer);

            var image = new FFImageLoading.Forms.CachedImage() { WidthRequest = 70, HeightRequest = 70 };
            image.SetBinding(Element.AutomationIdProperty, new Binding(catPath));
            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding(imgPath));
            // The circle crop is applied to the 70×70 cached image, so the category picture shows
            // as a round icon.
            image.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());
            imageButton.Children.Add(image);
            return imageButton;
        }

        Label TemplateLabel(string styleId, string path, LayoutOptions horizontalOptions, double widthRequest, bool isVisible)
        {
            // TextType.Html makes the bound text render as HTML rather than literal characters.
            var label = new Label { StyleId = styleId, FontSize = 15, FontFamily = "Montserrat", HorizontalOptions = horizontalOptions, TextType = TextType.Html, WidthRequest = widthRequest, IsVisible = isVisible };
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }


        /// <summary>
        /// LearnMoreCommand awaits this method.
        /// </summary>
        async Task gototag()
        {
        }
        /// <summary>
        /// LearnMoreCommand2 awaits this method.
        /// </summary>
        async Task gotogetall()
        {
           
        }

        #endregion


    }
}
