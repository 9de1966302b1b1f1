// Stand-in for Xamarin.CommunityToolkit: popups (shown on the phone, Phone.Popups, until dismissed), the ShowPopup
// extensions, InvertedBoolConverter and RemoveBorderEffect.
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.StandIn;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class PopupDismissedEventArgs : EventArgs
    {
        public PopupDismissedEventArgs(object result, bool isLightDismissed)
        {
            Result = result;
            IsLightDismissed = isLightDismissed;
        }

        public object Result { get; }
        public bool IsLightDismissed { get; }
    }

    [ContentProperty("Content")]
    public abstract class BasePopup : VisualElement
    {
        View content;

        public View Content
        {
            get => content;
            set
            {
                Adopt(content, value);
                content = value;
            }
        }

        public Color Color { get; set; } = Color.Default;
        public Size Size { get; set; }
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Center;

        public event EventHandler<PopupDismissedEventArgs> Dismissed;

        public override IReadOnlyList<Element> LogicalChildren => content == null ? new Element[0] : new Element[] { content };

        // A tap outside the popup (or back) closes it without a result.
        internal abstract void LightDismiss();

        protected void OnDismissed(object result, bool isLightDismissed)
        {
            Phone.RemovePopup(this);
            Dismissed?.Invoke(this, new PopupDismissedEventArgs(result, isLightDismissed));
        }
    }

    public abstract class Popup<T> : BasePopup
    {
        /// <summary>
        /// Unlike the toolkit's Popup&lt;T&gt;, this stub has no Result task, so only the Dismissed
        /// event carries the value passed here.
        /// </summary>
        public void Dismiss(T result)
        {
            OnDismissed(result, false);
        }

        internal override void LightDismiss()
        {
            OnDismissed(default(T), true);
        }
    }

    public class Popup : Popup<object>
    {
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        // Shows the popup over the current page.
        public static void ShowPopup(this INavigation navigation, BasePopup popup)
        {
            Show(Phone.CurrentPage, popup);
        }

        public static void ShowPopup(this Page page, BasePopup popup)
        {
            Show(page, popup);
        }

        static void Show(Page page, BasePopup popup)
        {
            popup.Parent = page;
            Phone.ShowPopup(popup);
        }
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b ? !b : throw new ArgumentException("Value is not a valid boolean", nameof(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}

namespace Xamarin.CommunityToolkit.Effects
{
    public class RemoveBorderEffect : RoutingEffect
    {
        public RemoveBorderEffect() : base("XamarinCommunityToolkit.RemoveBorderEffect")
        {
        }
    }
}
