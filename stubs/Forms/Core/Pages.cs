// Stand-in for Xamarin.Forms' pages and navigation: Page (alerts, appearing, back button), ContentPage,
// NavigationPage with its page stack and attached bar settings, Shell's attached settings, INavigation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
    /// <summary>
    /// Pages send alerts to Phone.ShowAlert and keep navigation as a plain list. NavigationPage
    /// pushes by appending a page and setting its parent, and pops by removing the last page and
    /// clearing its parent; each change calls Phone.UpdateShownPage, and the task it returns is
    /// already complete. NavigationProxy finds an element's navigation by walking Parent links up
    /// to the nearest NavigationPage, and it sends modal pushes and pops to Application.Current.
    /// Unlike Forms, nothing is animated and no Pushed or Popped events are raised.
    /// </summary>
    public class Page : VisualElement
    {
        public ImageSource BackgroundImageSource { get; set; }

        // Alerts wait on the phone (Phone.Alerts) until the host answers them.
        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Phone.ShowAlert(new Alert(this, title, message, null, cancel, null, null));
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return await Phone.ShowAlert(new Alert(this, title, message, accept, cancel, null, null)) == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return Phone.ShowAlert(new Alert(this, title, null, null, cancel, destruction, buttons));
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        /// <summary>
        /// This always returns false, whereas Forms' Page pops itself off the modal stack when it
        /// is shown modally rather than as the application's main page.
        /// </summary>
        protected virtual bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// This calls OnAppearing on every call. Forms' Page ignores a repeated call until the page
        /// has disappeared, and it also raises its Appearing event.
        /// </summary>
        public void SendAppearing() => OnAppearing();
        public void SendDisappearing() => OnDisappearing();

        // The hardware back button on this page; true when the page (or its navigation) handled it.
        public bool SendBackButtonPressed()
        {
            return OnBackButtonPressed();
        }

        internal override IEnumerable<BindableObject> ContextChildren
        {
            get
            {
                var titleView = NavigationPage.GetTitleView(this);
                return titleView == null ? base.ContextChildren : base.ContextChildren.Append(titleView);
            }
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set
            {
                Adopt(content, value);
                content = value;
                OnPropertyChanged();
            }
        }

        public override IReadOnlyList<Element> LogicalChildren => content == null ? new Element[0] : new Element[] { content };
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty =
            BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasBackButtonProperty =
            BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView",
            typeof(View), typeof(NavigationPage), propertyChanged: (bindable, oldValue, newValue) =>
            {
                // The title view belongs to its page: it takes the page's binding context and finds its navigation.
                ((Element)bindable).Adopt((Element)oldValue, (Element)newValue);
            });

        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            Push(root);
        }

        public Page CurrentPage => stack.LastOrDefault();
        internal IReadOnlyList<Page> Stack => stack;

        // The pages of the stack, root first.
        public override IReadOnlyList<Element> LogicalChildren => stack.ToList();

        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);

        public Task PushAsync(Page page)
        {
            Push(page);
            Phone.UpdateShownPage();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            if (stack.Count <= 1)
                return Task.FromResult<Page>(null);
            var page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            page.Parent = null;
            Phone.UpdateShownPage();
            return Task.FromResult(page);
        }

        void Push(Page page)
        {
            if (page.Parent != null)
                throw new InvalidOperationException("Page must not already have a parent.");
            stack.Add(page);
            page.Parent = this;
        }

        // Back goes to the current page first; if it does not handle it, the navigation pops a page.
        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage?.SendBackButtonPressed() == true)
                return true;
            // With only the root left this returns false, whereas Forms' NavigationPage falls back
            // to Page.OnBackButtonPressed here.
            if (stack.Count <= 1)
                return false;
            PopAsync();
            return true;
        }
    }

    public class Shell : Page
    {
        public static readonly BindableProperty NavBarIsVisibleProperty =
            BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty TabBarIsVisibleProperty =
            BindableProperty.CreateAttached("TabBarIsVisible", typeof(bool), typeof(Shell), true);

        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);
        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(TabBarIsVisibleProperty, value);
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task<Page> PopAsync();
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
    }

    // The navigation of an element: that of the NavigationPage it is shown in, and the application's modal stack.
    internal sealed class NavigationProxy : INavigation
    {
        readonly Element owner;

        public NavigationProxy(Element owner)
        {
            this.owner = owner;
        }

        NavigationPage NavigationPage
        {
            get
            {
                for (var element = owner; element != null; element = element.Parent)
                {
                    if (element is NavigationPage navigationPage)
                        return navigationPage;
                }
                return null;
            }
        }

        // An element that is no longer on the screen (a popped page, say) navigates nowhere, as in Forms.
        bool Detached
        {
            get
            {
                var element = owner;
                while (element.Parent != null)
                    element = element.Parent;
                return !(element is Application);
            }
        }

        public IReadOnlyList<Page> NavigationStack => NavigationPage?.Stack ?? new Page[0];
        public IReadOnlyList<Page> ModalStack => Application.Current?.ModalStack ?? new Page[0];

        public Task PushAsync(Page page)
        {
            var navigationPage = NavigationPage;
            if (navigationPage != null)
                return navigationPage.PushAsync(page);
            if (Detached)
                return Task.CompletedTask;
            throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
        }

        /// <summary>
        /// The animated argument is ignored, because nothing is drawn here.
        /// </summary>
        public Task PushAsync(Page page, bool animated) => PushAsync(page);

        public Task<Page> PopAsync()
        {
            var navigationPage = NavigationPage;
            if (navigationPage != null)
                return navigationPage.PopAsync();
            if (Detached)
                return Task.FromResult<Page>(null);
            throw new InvalidOperationException("PopAsync is not supported globally on Android, please use a NavigationPage.");
        }

        public Task PushModalAsync(Page page)
        {
            Application.Current.PushModal(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync()
        {
            return Task.FromResult(Application.Current.PopModal());
        }
    }
}
