// Stand-in for Xamarin.Forms.Shapes: the Line the app draws its dashed separators with (values only).
namespace Xamarin.Forms.Shapes
{
    public abstract class Shape : View
    {
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
        public DoubleCollection StrokeDashArray { get; set; }
        public double StrokeDashOffset { get; set; }
    }

    public class Line : Shape
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
    }
}
