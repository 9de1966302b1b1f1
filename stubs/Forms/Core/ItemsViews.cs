// Stand-in for Xamarin.Forms' templated item views: DataTemplate, CollectionView (ItemsView family), ListView with
// ViewCell, and BindableLayout. Each realizes one view per item of ItemsSource from its template, bound to the item,
// and follows the source's collection changes; the host raises selection, taps and scrolls through Send* methods.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    public class DataTemplate
    {
        public DataTemplate()
        {
        }

        public DataTemplate(Func<object> loadTemplate)
        {
            LoadTemplate = loadTemplate;
        }

        internal Func<object> LoadTemplate { get; set; }

        public object CreateContent()
        {
            if (LoadTemplate == null)
                throw new InvalidOperationException("LoadTemplate should not be null");
            return LoadTemplate();
        }
    }

    // Keeps a list of item views in step with an items source.
    internal sealed class ItemViews
    {
        readonly Element owner;
        readonly IList views;
        IEnumerable source;
        DataTemplate template;

        public ItemViews(Element owner, IList views)
        {
            this.owner = owner;
            this.views = views;
        }

        public void Update(IEnumerable newSource, DataTemplate newTemplate)
        {
            if (source is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnCollectionChanged;
            source = newSource;
            template = newTemplate;
            if (source is INotifyCollectionChanged observable)
                observable.CollectionChanged += OnCollectionChanged;
            Rebuild();
        }

        void Rebuild()
        {
            Clear();
            if (source == null)
                return;
            foreach (var item in source.Cast<object>().ToList())
                Insert(views.Count, item);
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
            {
                for (var i = 0; i < e.NewItems.Count; i++)
                    Insert(e.NewStartingIndex + i, e.NewItems[i]);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                    RemoveAt(e.OldStartingIndex);
            }
            else
            {
                Rebuild();
            }
        }

        void Insert(int index, object item)
        {
            // Without a template, every owner gets a Label showing the item's ToString here,
            // ListView included; a Forms ListView makes a TextCell for each item instead.
            var content = template != null ? template.CreateContent() : new Label { Text = item?.ToString() };
            var view = content as Element ?? throw new InvalidOperationException(
                $"The ItemTemplate of {owner.GetType().Name} made a {content?.GetType().Name ?? "null"}, not an element");
            view.BindingContext = item;
            view.Parent = owner;
            views.Insert(index, view);
        }

        void RemoveAt(int index)
        {
            var view = (Element)views[index];
            views.RemoveAt(index);
            view.Parent = null;
        }

        void Clear()
        {
            var old = views.Cast<Element>().ToList();
            views.Clear();
            foreach (var view in old)
                view.Parent = null;
        }
    }

    public interface IItemsLayout
    {
    }

    public enum ItemsLayoutOrientation
    {
        Vertical,
        Horizontal
    }

    public class LinearItemsLayout : IItemsLayout
    {
        public LinearItemsLayout(ItemsLayoutOrientation orientation)
        {
            Orientation = orientation;
        }

        public ItemsLayoutOrientation Orientation { get; }
        public double ItemSpacing { get; set; }
    }

    public class ItemsViewScrolledEventArgs : EventArgs
    {
        /// <summary>
        /// Only VerticalOffset is carried here; the Forms event args also give the horizontal
        /// offset, the scroll deltas and the first, center and last visible item indices.
        /// </summary>
        public double VerticalOffset { get; set; }
    }

    public abstract class ItemsView : View
    {
        /// <summary>
        /// Every item gets its view as soon as the source or template is set, whereas a Forms
        /// CollectionView creates views only for the items the platform shows.
        /// </summary>
        readonly List<Element> realized = new List<Element>();
        readonly ItemViews itemViews;
        IEnumerable itemsSource;
        DataTemplate itemTemplate;

        protected ItemsView()
        {
            itemViews = new ItemViews(this, realized);
        }

        // As in Forms, setting the same collection again changes nothing (a plain list is not watched).
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (ReferenceEquals(itemsSource, value))
                    return;
                itemsSource = value;
                itemViews.Update(itemsSource, itemTemplate);
            }
        }

        public DataTemplate ItemTemplate
        {
            get => itemTemplate;
            set
            {
                itemTemplate = value;
                itemViews.Update(itemsSource, itemTemplate);
            }
        }

        // One view per item, in the order of ItemsSource.
        public IReadOnlyList<Element> RealizedItems => realized;

        public override IReadOnlyList<Element> LogicalChildren => realized.ToList();

        public event EventHandler<ItemsViewScrolledEventArgs> Scrolled;

        // The user scrolled the list.
        public void SendScrolled(ItemsViewScrolledEventArgs e)
        {
            Scrolled?.Invoke(this, e);
        }
    }

    public abstract class StructuredItemsView : ItemsView
    {
        object header;

        /// <summary>
        /// The header is used only when it is itself a View here; this stub has no HeaderTemplate,
        /// Footer or FooterTemplate, which Forms offers for a header or footer given as data.
        /// </summary>
        public object Header
        {
            get => header;
            set
            {
                Adopt(header as Element, value as Element);
                header = value;
            }
        }

        public IItemsLayout ItemsLayout { get; set; } = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);

        // The header view, then the item views.
        public override IReadOnlyList<Element> LogicalChildren =>
            (header is View view ? new Element[] { view } : new Element[0]).Concat(RealizedItems).ToList();
    }

    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        {
            PreviousSelection = previousSelection;
            CurrentSelection = currentSelection;
        }

        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public abstract class SelectableItemsView : StructuredItemsView
    {
        object selectedItem;

        public SelectionMode SelectionMode { get; set; }

        // Selecting an item (as a tap on it does) is setting SelectedItem; it raises SelectionChanged unless the
        // view's SelectionMode is None, where a tap selects nothing.
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (SelectionMode == SelectionMode.None || Equals(selectedItem, value))
                    return;
                var previous = selectedItem;
                selectedItem = value;
                OnPropertyChanged();
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(
                    previous == null ? new object[0] : new[] { previous }, value == null ? new object[0] : new[] { value }));
            }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class CollectionView : SelectableItemsView
    {
    }

    public class Cell : Element
    {
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set
            {
                Adopt(view, value);
                view = value;
            }
        }

        public override IReadOnlyList<Element> LogicalChildren => view == null ? new Element[0] : new Element[] { view };
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ListView : View
    {
        readonly List<Element> cells = new List<Element>();
        readonly ItemViews itemViews;
        IEnumerable itemsSource;
        DataTemplate itemTemplate;
        object selectedItem;

        public ListView()
        {
            itemViews = new ItemViews(this, cells);
        }

        // As in Forms, setting the same collection again changes nothing (a plain list is not watched).
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (ReferenceEquals(itemsSource, value))
                    return;
                itemsSource = value;
                itemViews.Update(itemsSource, itemTemplate);
            }
        }

        public DataTemplate ItemTemplate
        {
            get => itemTemplate;
            set
            {
                itemTemplate = value;
                itemViews.Update(itemsSource, itemTemplate);
            }
        }

        public bool HasUnevenRows { get; set; }
        public Color SeparatorColor { get; set; } = Color.Default;

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value))
                    return;
                selectedItem = value;
                OnPropertyChanged();
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value, IndexOf(value)));
            }
        }

        public override IReadOnlyList<Element> LogicalChildren => cells.ToList();

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        // A tap on the row of the item: it becomes the selected item, then ItemTapped is raised, as in Forms.
        public void SendItemTapped(object item)
        {
            // This ListView has no SelectionMode, so a tap always selects the item, as a Forms
            // ListView does only in its default Single mode; set to None there, the tap raises
            // ItemTapped without selecting.
            SelectedItem = item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
        }

        int IndexOf(object item)
        {
            return itemsSource == null ? -1 : itemsSource.Cast<object>().ToList().IndexOf(item);
        }
    }

    // Fills a layout's Children with one view per item of ItemsSource, made from ItemTemplate.
    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource",
            typeof(IEnumerable), typeof(BindableLayout), propertyChanged: (bindable, oldValue, newValue) => Update(bindable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate",
            typeof(DataTemplate), typeof(BindableLayout), propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (GetItemsSource(bindable) != null)
                    Update(bindable);
            });
        static readonly BindableProperty ItemViewsProperty =
            BindableProperty.CreateAttached("ItemViews", typeof(object), typeof(BindableLayout));

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);

        static void Update(BindableObject bindable)
        {
            var layout = (Layout<View>)bindable;
            var itemViews = (ItemViews)layout.GetValue(ItemViewsProperty);
            if (itemViews == null)
            {
                itemViews = new ItemViews(layout, (IList)layout.Children);
                layout.SetValue(ItemViewsProperty, itemViews);
            }
            itemViews.Update(GetItemsSource(layout), GetItemTemplate(layout));
        }
    }
}
