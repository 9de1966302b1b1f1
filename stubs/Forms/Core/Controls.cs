// Stand-in for Xamarin.Forms' controls: Label, Button, ImageButton, Image, BoxView, the text inputs (Entry, Editor,
// SearchBar), Switch, Picker and WebView, with their events and a plain way for the host to raise each of them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public class Label : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;
        public TextType TextType { get; set; }
        public TextTransform TextTransform { get; set; }
        public Thickness Padding { get; set; }
    }

    public class Button : View
    {
        /// <summary>
        /// Text is a plain property here, so a binding to it does nothing, unlike Forms, where
        /// Button.Text is bindable through TextProperty.
        /// </summary>
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public string FontFamily { get; set; }
        public Color BorderColor { get; set; } = Color.Default;
        public int CornerRadius { get; set; } = -1;
        public TextTransform TextTransform { get; set; }

        public event EventHandler Clicked;

        // A tap on the button.
        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public int CornerRadius { get; set; } = -1;

        public event EventHandler Clicked;

        // A tap on the button.
        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect { get; set; }
    }

    public class BoxView : View
    {
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    // Typing into a field is setting its Text: that raises TextChanged, as the platform does on each edit.
    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string),
            typeof(InputView), defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((InputView)bindable).TextChanged?.Invoke(bindable,
                new TextChangedEventArgs((string)oldValue, (string)newValue)));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Placeholder { get; set; }
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public Keyboard Keyboard { get; set; } = Keyboard.Default;
        public int MaxLength { get; set; } = int.MaxValue;

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public bool IsPassword { get; set; }
    }

    public class Editor : InputView
    {
    }

    public class SearchBar : InputView
    {
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    // No switch of the app is ever shown; a handler that nothing wires reads one.
    public class Switch : View
    {
        /// <summary>
        /// Setting IsToggled raises nothing here, unlike Forms, whose Switch raises Toggled each
        /// time the value changes; this stub has no Toggled event.
        /// </summary>
        public bool IsToggled { get; set; }
    }

    // Choosing an entry is setting SelectedIndex or SelectedItem, which raises SelectedIndexChanged.
    public class Picker : View
    {
        IList itemsSource;
        int selectedIndex = -1;

        public Color TextColor { get; set; } = Color.Default;
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }

        public IList ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                if (selectedIndex >= Count)
                    SelectedIndex = -1;
            }
        }

        int Count => itemsSource?.Count ?? 0;

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                value = Math.Max(-1, Math.Min(value, Count - 1));
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SelectedItem));
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object SelectedItem
        {
            get => selectedIndex < 0 || selectedIndex >= Count ? null : itemsSource[selectedIndex];
            set => SelectedIndex = itemsSource?.IndexOf(value) ?? -1;
        }

        public event EventHandler SelectedIndexChanged;
    }

    public abstract class WebViewSource : BindableObject
    {
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty HtmlProperty =
            BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlWebViewSource));

        public string Html
        {
            get => (string)GetValue(HtmlProperty);
            set => SetValue(HtmlProperty, value);
        }
    }

    public class WebView : View
    {
        WebViewSource source;

        /// <summary>
        /// Source is a plain property here, so a binding to it does nothing, unlike Forms, where
        /// WebView.Source is bindable.
        /// </summary>
        public WebViewSource Source
        {
            get => source;
            set
            {
                source = value;
                if (value != null)
                    SetInheritedBindingContext(value, BindingContext);
            }
        }

        internal override IEnumerable<BindableObject> ContextChildren =>
            source == null ? base.ContextChildren : base.ContextChildren.Append(source);
    }
}
