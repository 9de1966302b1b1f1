// Stand-in for FFImageLoading (+ .Forms, .Svg.Forms, .Transformations): cached images are named, never loaded.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    /// <summary>
    /// Empty here; in FFImageLoading this one crops an image to a circle and the next one turns it
    /// grey.
    /// </summary>
    public class CircleTransformation : ITransformation
    {
    }

    public class GrayscaleTransformation : ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect { get; set; }
        public List<ITransformation> Transformations { get; } = new List<ITransformation>();
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
