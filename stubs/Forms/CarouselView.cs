// Stand-in for CarouselView.FormsPlugin: CarouselViewControl realizes one view per item of ItemsSource from its
// template; Position is the page shown.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public enum IndicatorsShape
    {
        Circle,
        Square
    }

    public class CarouselViewControl : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
            typeof(IEnumerable), typeof(CarouselViewControl), propertyChanged: (b, o, n) => ((CarouselViewControl)b).Realize());

        readonly List<Element> realized = new List<Element>();
        readonly ItemViews itemViews;
        DataTemplate itemTemplate;

        public CarouselViewControl()
        {
            itemViews = new ItemViews(this, realized);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => itemTemplate;
            set
            {
                itemTemplate = value;
                Realize();
            }
        }

        // The page shown; the app's timers move it.
        public int Position { get; set; }

        /// <summary>
        /// Nothing in this stub reads these settings or Position. Like Position, they are plain
        /// properties here, whereas the plugin declares them as bindable properties, so no binding
        /// can target them.
        /// </summary>
        public bool ShowIndicators { get; set; }
        public Color IndicatorsTintColor { get; set; } = Color.Default;
        public Color CurrentPageIndicatorTintColor { get; set; } = Color.Default;
        public IndicatorsShape IndicatorsShape { get; set; }
        public int InterPageSpacing { get; set; }
        public CarouselViewOrientation Orientation { get; set; }
        public bool AnimateTransition { get; set; } = true;

        public override IReadOnlyList<Element> LogicalChildren => realized.ToList();

        void Realize()
        {
            itemViews.Update(ItemsSource, ItemTemplate);
        }
    }
}
