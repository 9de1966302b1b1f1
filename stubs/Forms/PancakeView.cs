// Stand-in for Xamarin.Forms.PancakeView: a ContentView with corners, shadow and gradient (values only).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xamarin.Forms.PancakeView
{
    public class DropShadow : BindableObject
    {
        public Color Color { get; set; } = Color.Black;
        public Point Offset { get; set; }
        public float BlurRadius { get; set; } = 10;
    }

    public class GradientStop : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(GradientStop), Color.Default);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public float Offset { get; set; }
    }

    public class GradientStopCollection : ObservableCollection<GradientStop>
    {
    }

    public class PancakeView : ContentView
    {
        DropShadow shadow;
        GradientStopCollection backgroundGradientStops = new GradientStopCollection();

        /// <summary>
        /// Plain properties here, where PancakeView makes these and Shadow bindable properties, so
        /// in this stub they cannot take a binding.
        /// </summary>
        public CornerRadius CornerRadius { get; set; }
        public Point BackgroundGradientStartPoint { get; set; }
        public Point BackgroundGradientEndPoint { get; set; } = new Point(1, 0);

        public DropShadow Shadow
        {
            get => shadow;
            set
            {
                shadow = value;
                if (value != null)
                    SetInheritedBindingContext(value, BindingContext);
            }
        }

        public GradientStopCollection BackgroundGradientStops
        {
            get => backgroundGradientStops;
            set => backgroundGradientStops = value ?? new GradientStopCollection();
        }

        // The shadow and the gradient stops take the view's binding context (a stop's colour is often bound).
        internal override IEnumerable<BindableObject> ContextChildren => base.ContextChildren
            .Concat(backgroundGradientStops).Concat(shadow == null ? new BindableObject[0] : new BindableObject[] { shadow });
    }
}
