using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Normetia.Models;
using System.Windows.Input;
using Normetia.Services;
using System.Data;
using Normetia.Helpers;

namespace Syrovia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAll : ContentPage
    {
        #region Relative Binding
        public RelativeLayout MakeRelativeLayout(Page root)
        {
            var layout = new RelativeLayout();
            layout.Children.Add(BuildSubview(root, layout));
            return layout;
        }

        View BuildSubview(Page parent, RelativeLayout layout)
        {
            return buildmaincategory();
        }
        #endregion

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
            LearnMoreCommand = new Command(async () => await gototag());
            LearnMoreCommand2 = new Command(async () => await gotogetall());
            InitializeComponent();

        }

        protected async override void OnAppearing()
        {

            var layout = MakeRelativeLayout(this);
            parentpage.Children.Add(layout);
            categoryLayout = layout;
        }

        protected async override void OnDisappearing()
        {

            parentpage.Children.Remove(categoryLayout);
        }

        View buildmaincategory()
        {
            CategoryList = DProvider.GetCategory("0");

            var gridLayout = new Grid()
            {
                RowDefinitions =
            {
                new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                }
            }
            };
            gridLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.CenterAndExpand);
            gridLayout.SetValue(View.MarginProperty, new Thickness(5, 0, 5, 0));
            int loopcount = Convert.ToInt32(CategoryList.Rows.Count);

           
            int k = -1;
            for (int i = 0; i < loopcount; i++)
            {
                gridLayout.RowDefinitions.Add(new RowDefinition
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
                var stackcategory1 = new StackLayout() {  Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 15, 0) };
                if (i < loopcount)
                {
                    var stackcategory = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 5, 0) };

                    k = k + 1;

                    var stackcategory1st = new StackLayout();
                    stackcategory1st.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                    stackcategory1st.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                    stackcategory1st.SetValue(View.MarginProperty, new Thickness(0, 0, 15, 0));
                    stackcategory.SetBinding(Element.AutomationIdProperty, new Binding("cat1"));
                    stackcategory.StyleId = "imgbut";




                    stackcategory.SetValue(Layout.PaddingProperty, new Thickness(0));
                    stackcategory.SetValue(VisualElement.WidthRequestProperty, 70.0);
                    stackcategory.SetValue(VisualElement.HeightRequestProperty, 70.0);
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += subimgcat_Clicked;
                    stackcategory.GestureRecognizers.Add(tapGestureRecognizer);

                    var subcatimage = new FFImageLoading.Forms.CachedImage();
                    subcatimage.SetBinding(Element.AutomationIdProperty, new Binding("cat1"));
                    subcatimage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("img1"));
                    subcatimage.SetValue(VisualElement.WidthRequestProperty, 70.0);
                    subcatimage.SetValue(VisualElement.HeightRequestProperty, 70.0);
                    subcatimage.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());

                    stackcategory.Children.Add(subcatimage);
                    stackcategory1st.Children.Add(stackcategory);

           
                    stackcategory1st.Children.Add(new Label { StyleId = "mcattype", Text = "food", IsVisible = false, HorizontalTextAlignment = TextAlignment.Center, TextType = TextType.Html, WidthRequest = 100 });
                    stackcategory1st.Children.Add(new Label { StyleId = "subcat",Text = CategoryList.Rows[k]["cat1"].ToString(),TextColor = Color.FromHex("#333"),FontSize = 15, FontFamily = "Montserrat",HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, TextType = TextType.Html, WidthRequest = 100, BackgroundColor = Color.Transparent});
                
                    
                    stackcategory1st.Children.Add(new Label { StyleId = "reststa",Text = CategoryList.Rows[k]["sta1"].ToString(), TextColor = Color.FromHex("#333"), FontSize = 15, FontFamily = "Montserrat", HorizontalOptions = LayoutOptions.CenterAndExpand, TextType = TextType.Html, WidthRequest = 100 });

                    stackcategory1st.Children.Add(new Label { StyleId = "regid",Text = CategoryList.Rows[k]["regid1"].ToString(), IsVisible = false, TextColor = Color.FromHex("#333"), FontSize = 15, FontFamily = "Montserrat", HorizontalOptions = LayoutOptions.CenterAndExpand, TextType = TextType.Html});
                    stackcategory1.Children.Add(stackcategory1st);
                }
                if (i + 1 < loopcount)
                {
                    var stackcategory = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 5, 0) };
                    k = k + 1;
                    var stackcategory1st = new StackLayout();
                    stackcategory1st.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                    stackcategory1st.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                    stackcategory1st.SetValue(View.MarginProperty, new Thickness(0, 0, 5, 0));
                    stackcategory.SetBinding(Element.AutomationIdProperty, new Binding("cat2"));
                    stackcategory.StyleId = "imgbut";

                    stackcategory.SetValue(Layout.PaddingProperty, new Thickness(0));
                    stackcategory.SetValue(VisualElement.WidthRequestProperty, 70.0);
                    stackcategory.SetValue(VisualElement.HeightRequestProperty, 70.0);
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += subimgcat_Clicked;
                    stackcategory.GestureRecognizers.Add(tapGestureRecognizer);
                    var subcatimage = new FFImageLoading.Forms.CachedImage();
                    subcatimage.SetBinding(Element.AutomationIdProperty, new Binding("cat2"));
                    subcatimage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("img2"));
                    subcatimage.SetValue(VisualElement.WidthRequestProperty, 70.0);
                    subcatimage.SetValue(VisualElement.HeightRequestProperty, 70.0);
                    subcatimage.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());
                    stackcategory.Children.Add(subcatimage);
                    stackcategory1st.Children.Add(stackcategory);

                    stackcategory1st.Children.Add(new Label { StyleId = "subcat",Text= CategoryList.Rows[k]["cat2"].ToString(), TextColor = Color.FromHex("#333"), FontSize = 15, FontFamily = "Montserrat",HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, TextType = TextType.Html, WidthRequest = 100, BackgroundColor = Color.Transparent });
                    stackcategory1st.Children.Add(new Label { StyleId = "reststa",Text= CategoryList.Rows[k]["sta2"].ToString(), TextColor = Color.FromHex("#333"), FontSize = 15, FontFamily = "Montserrat", HorizontalOptions = LayoutOptions.CenterAndExpand, TextType = TextType.Html, WidthRequest = 100 });
                    stackcategory1st.Children.Add(new Label { StyleId = "regid",Text= CategoryList.Rows[k]["regid2"].ToString(), IsVisible = false, TextColor = Color.FromHex("#333"), FontSize = 15, FontFamily = "Montserrat", HorizontalOptions = LayoutOptions.CenterAndExpand,TextType = TextType.Html});
                    stackcategory1.Children.Add(stackcategory1st);
                }
                Grid.SetRow(stackcategory1, i);
                gridLayout.Children.Add(stackcategory1);
            }
            return gridLayout;
        }

        DataTemplate CategoryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var templateLayout = new StackLayout() { Orientation = StackOrientation.Vertical };

                var firstColumn = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 15, 0) };
                firstColumn.Children.Add(TemplateImageButton("cat1", "img1"));
                firstColumn.Children.Add(new Label { StyleId = "mcattype", Text = "food", IsVisible = false });
                var firstName = TemplateLabel("subcat", "cat1", LayoutOptions.FillAndExpand, 100, true);
                firstName.HorizontalTextAlignment = TextAlignment.Center;
                firstColumn.Children.Add(firstName);
                firstColumn.Children.Add(TemplateLabel("reststa", "sta1", LayoutOptions.CenterAndExpand, 100, false));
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
            var imageButton = new StackLayout() { StyleId = "imgbut", Padding = new Thickness(0), WidthRequest = 70, HeightRequest = 70 };
            imageButton.SetBinding(Element.AutomationIdProperty, new Binding(catPath));
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += subimgcat_Clicked;
            imageButton.GestureRecognizers.Add(tapGestureRecognizer);

            var image = new FFImageLoading.Forms.CachedImage() { WidthRequest = 70, HeightRequest = 70 };
            image.SetBinding(Element.AutomationIdProperty, new Binding(catPath));
            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding(imgPath));
            image.Transformations.Add(new FFImageLoading.Transformations.CircleTransformation());
            imageButton.Children.Add(image);
            return imageButton;
        }

        Label TemplateLabel(string styleId, string path, LayoutOptions horizontalOptions, double widthRequest, bool isVisible)
        {
            var label = new Label { StyleId = styleId, FontSize = 15, FontFamily = "Montserrat", HorizontalOptions = horizontalOptions, TextType = TextType.Html, WidthRequest = widthRequest, IsVisible = isVisible };
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }


        async Task gototag()
        {
        }
        async Task gotogetall()
        {
           
        }

        public async void subimgcat_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                StackLayout subcatbtn = (StackLayout)sender;           
                ChildrenCollectionHelper childrenCollectionHelper = new ChildrenCollectionHelper((StackLayout)((StackLayout)subcatbtn.Parent).Parent);
                Label lblcatid = (Label)childrenCollectionHelper.GetChild("mcattype");
                Label mcatlbl = (Label)childrenCollectionHelper.GetChild("subcat");
                Label scatidlbl = (Label)childrenCollectionHelper.GetChild("regid");
                await Navigation.PushAsync(new Recommend
                {
                    cat = scatidlbl.Text,
                    catsub = scatidlbl.Text
                });
            }
            catch (Exception ex)
            {
                await DisplayAlert(Constants.AppTitle, ex.Message, Constants.Ok);
            }
        }
        #endregion


    }
}
