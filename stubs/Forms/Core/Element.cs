// Stand-in for Xamarin.Forms' element hierarchy: Element (parent links, ids, namescope look-up), NavigableElement,
// VisualElement (visibility, focus, resources), View (options, margin, gesture recognizers) and gestures/effects.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms.Internals;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Element : BindableObject
    {
        public static readonly BindableProperty AutomationIdProperty =
            BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element));

        static readonly IReadOnlyList<Element> NoChildren = new Element[0];
        Element parent;

        public string AutomationId
        {
            get => (string)GetValue(AutomationIdProperty);
            set => SetValue(AutomationIdProperty, value);
        }

        public string StyleId { get; set; }

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value)
                    return;
                parent = value;
                SetInheritedBindingContext(this, value?.BindingContext);
                OnPropertyChanged();
            }
        }

        public IList<Effect> Effects { get; } = new List<Effect>();

        // The element's children in tree order, for walking the tree: a layout's children, a content holder's content,
        // an items view's header then item views, a cell's view, a navigation page's stack, a popup's content.
        public virtual IReadOnlyList<Element> LogicalChildren => NoChildren;

        // The objects that take this element's binding context: its children and the bindable values it holds.
        internal virtual IEnumerable<BindableObject> ContextChildren => LogicalChildren;

        protected override void OnBindingContextChanged()
        {
            foreach (var child in ContextChildren)
                SetInheritedBindingContext(child, BindingContext);
            base.OnBindingContextChanged();
        }

        // Looks the name up in the nearest namescope at or above this element.
        public object FindByName(string name)
        {
            for (var element = this; element != null; element = element.Parent)
            {
                var scope = NameScope.GetNameScope(element);
                if (scope != null)
                    return scope.FindByName(name);
            }
            throw new InvalidOperationException("this element is not in a namescope");
        }

        // Makes the element a child of this one, releasing the one it replaces.
        internal void Adopt(Element oldChild, Element newChild)
        {
            if (oldChild != null && oldChild.Parent == this)
                oldChild.Parent = null;
            if (newChild != null)
                newChild.Parent = this;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
        {
            return element.FindByName(name) is T found ? found : default;
        }
    }

    public class NavigableElement : Element
    {
        INavigation navigation;

        public INavigation Navigation => navigation ??= new NavigationProxy(this);
    }

    public class VisualElement : NavigableElement
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);

        ResourceDictionary resources;

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        public bool IsEnabled { get; set; } = true;
        public Color BackgroundColor { get; set; } = Color.Default;
        public Brush Background { get; set; }
        public double HeightRequest { get; set; } = -1;
        public double WidthRequest { get; set; } = -1;

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        internal bool HasResources => resources != null;

        public bool IsFocused { get; private set; }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        // Takes the focus as a tap into the field would: the element that had it loses it first.
        public bool Focus()
        {
            if (IsFocused)
                return true;
            Phone.FocusedElement?.Unfocus();
            Phone.FocusedElement = this;
            IsFocused = true;
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            if (!IsFocused)
                return;
            if (Phone.FocusedElement == this)
                Phone.FocusedElement = null;
            IsFocused = false;
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public class View : VisualElement
    {
        public View()
        {
            GestureRecognizers = new ElementCollection<IGestureRecognizer>(this);
        }

        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public Thickness Margin { get; set; }
        public IList<IGestureRecognizer> GestureRecognizers { get; }
    }

    // A list whose items become children of its owner while they are in it.
    internal class ElementCollection<T> : Collection<T>
    {
        readonly Element owner;

        public ElementCollection(Element owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Adopt(null, item as Element);
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            owner.Adopt(old as Element, item as Element);
        }

        protected override void RemoveItem(int index)
        {
            var old = this[index];
            base.RemoveItem(index);
            owner.Adopt(old as Element, null);
        }

        protected override void ClearItems()
        {
            var old = new List<T>(this);
            base.ClearItems();
            foreach (var item in old)
                owner.Adopt(item as Element, null);
        }
    }

    public interface IGestureRecognizer
    {
    }

    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public event EventHandler Tapped;

        // A tap on the view the recognizer is attached to; the handler's sender is that view, as in Forms.
        public void SendTapped(View sender)
        {
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class Effect
    {
    }

    public class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId)
        {
        }
    }
}
