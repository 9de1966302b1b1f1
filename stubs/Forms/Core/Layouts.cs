// Stand-in for Xamarin.Forms' layouts: Layout, Layout<T>, StackLayout, Grid, AbsoluteLayout, RelativeLayout,
// ScrollView, ContentView and Frame. They hold their children with parent links; nothing is measured or arranged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms
{
    /// <summary>
    /// Children live in an ElementCollection built by the virtual CreateChildren, which Grid
    /// overrides so its Children list also takes Add(view, left, top), while ContentView, Frame and
    /// ScrollView report their single Content as their only logical child. Padding, Orientation,
    /// spacing and the row and column definitions are plain properties here, whereas in Forms they
    /// are bindable properties that drive measuring and arranging.
    /// </summary>
    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }

        public IReadOnlyList<Element> Children => LogicalChildren;
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        readonly ElementCollection<T> children;

        protected Layout()
        {
            children = CreateChildren();
        }

        internal virtual ElementCollection<T> CreateChildren() => new ElementCollection<T>(this);

        public new IList<T> Children => children;

        public override IReadOnlyList<Element> LogicalChildren => children;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid));
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid));
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
        }

        sealed class GridChildren : ElementCollection<View>, IGridList<View>
        {
            public GridChildren(Grid grid) : base(grid)
            {
            }

            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                Add(view);
            }
        }

        internal override ElementCollection<View> CreateChildren() => new GridChildren(this);

        public new IGridList<View> Children => (IGridList<View>)base.Children;

        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public double ColumnSpacing { get; set; } = 6;
        public double RowSpacing { get; set; } = 6;

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
    }

    public sealed class ColumnDefinition : BindableObject
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public sealed class RowDefinition : BindableObject
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class DefinitionCollection<T> : Collection<T> where T : BindableObject
    {
    }

    public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition>
    {
    }

    public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition>
    {
    }

    [Flags]
    public enum AbsoluteLayoutFlags
    {
        None = 0,
        XProportional = 1,
        YProportional = 2,
        WidthProportional = 4,
        HeightProportional = 8,
        PositionProportional = XProportional | YProportional,
        SizeProportional = WidthProportional | HeightProportional,
        All = ~None
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty =
            BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout));
        public static readonly BindableProperty LayoutFlagsProperty =
            BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout));

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
    }

    public class RelativeLayout : Layout<View>
    {
    }

    [ContentProperty("Content")]
    public class ContentView : Layout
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

    public class Frame : ContentView
    {
        public Frame()
        {
            Padding = 20;
        }

        public Color BorderColor { get; set; } = Color.Default;
        public float CornerRadius { get; set; } = -1;
        public bool HasShadow { get; set; } = true;
    }

    [ContentProperty("Content")]
    public class ScrollView : Layout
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

        public ScrollOrientation Orientation { get; set; }

        public override IReadOnlyList<Element> LogicalChildren => content == null ? new Element[0] : new Element[] { content };
    }
}
