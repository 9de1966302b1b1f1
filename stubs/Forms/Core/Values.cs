// Stand-in for Xamarin.Forms' type converters: turns XAML attribute strings and bound values into the types of the
// properties they are set on (colours, Thickness, LayoutOptions, GridLength, enums, numbers, images, ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
    /// <summary>
    /// One static converter stands in for Forms' many TypeConverter classes. ConvertTo passes
    /// through values that already have the target type and routes strings to FromString; otherwise
    /// it tries implicit operators on either type, then enums, then IConvertible. FromString
    /// switches on the target type, splits numbers on commas or spaces, and finds named values
    /// through public static members.
    /// </summary>
    internal static class Values
    {
        static readonly Dictionary<string, double> NamedFontSizes = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
        {
            ["Default"] = 14, ["Micro"] = 10, ["Small"] = 14, ["Medium"] = 17, ["Large"] = 22,
            ["Body"] = 16, ["Caption"] = 12, ["Subtitle"] = 16, ["Title"] = 24, ["Header"] = 96
        };

        // Converts a value for a property of the given type, as a binding or SetValue does.
        public static object ConvertTo(object value, Type type)
        {
            if (value == null)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (value is string text)
                return FromString(text, target);
            if (target == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            var implicitOperator = FindImplicit(target, value.GetType(), target) ?? FindImplicit(value.GetType(), value.GetType(), target);
            if (implicitOperator != null)
                return implicitOperator.Invoke(null, new[] { value });
            if (target.IsEnum)
                return Enum.ToObject(target, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            throw new InvalidCastException($"Cannot convert {value.GetType().Name} to {type.Name}");
        }

        static MethodInfo FindImplicit(Type declaring, Type from, Type to)
        {
            return declaring.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m =>
                m.Name == "op_Implicit" && m.ReturnType == to && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
        }

        // Converts the text of a XAML attribute (or a string value) into the given type.
        public static object FromString(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            var s = text.Trim();
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, s, true);
            if (type == typeof(bool))
                return bool.Parse(s);
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            if (type == typeof(Color))
                return ColorFromString(s);
            if (type == typeof(Brush) || type == typeof(SolidColorBrush))
                return new SolidColorBrush(ColorFromString(s));
            if (type == typeof(Thickness))
            {
                var n = Numbers(s);
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1])
                    : n.Length == 4 ? new Thickness(n[0], n[1], n[2], n[3]) : throw Bad(s, type);
            }
            if (type == typeof(CornerRadius))
            {
                var n = Numbers(s);
                return n.Length == 1 ? new CornerRadius(n[0]) : n.Length == 4 ? new CornerRadius(n[0], n[1], n[2], n[3]) : throw Bad(s, type);
            }
            if (type == typeof(Point))
            {
                var n = Count(Numbers(s), 2, s, type);
                return new Point(n[0], n[1]);
            }
            if (type == typeof(Size))
            {
                var n = Count(Numbers(s), 2, s, type);
                return new Size(n[0], n[1]);
            }
            if (type == typeof(Rectangle))
            {
                var n = Count(Numbers(s), 4, s, type);
                return new Rectangle(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(DoubleCollection))
            {
                var collection = new DoubleCollection();
                foreach (var n in Numbers(s))
                    collection.Add(n);
                return collection;
            }
            if (type == typeof(LayoutOptions))
                return StaticMember(typeof(LayoutOptions), s) ?? throw Bad(s, type);
            if (type == typeof(Keyboard))
                return StaticMember(typeof(Keyboard), s) ?? throw Bad(s, type);
            if (type == typeof(GridLength))
                return GridLengthFromString(s);
            if (type == typeof(ImageSource))
                return ImageSourceFromString(s);
            // Only the two list names are read, whereas Forms' converter also accepts
            // "VerticalGrid" and "HorizontalGrid" with a span count.
            if (type == typeof(IItemsLayout))
            {
                if (s == "HorizontalList")
                    return new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
                if (s == "VerticalList")
                    return new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
                throw Bad(s, type);
            }
            if (type == typeof(IList<string>))
                return s.Split(',').Select(p => p.Trim()).ToList();
            var implicitOperator = FindImplicit(type, typeof(string), type);
            if (implicitOperator != null)
                return implicitOperator.Invoke(null, new object[] { text });
            throw Bad(s, type);
        }

        // A font size may be a number or one of Forms' named sizes.
        public static double FontSizeFromString(string text)
        {
            // Named sizes map to fixed numbers here, whereas Forms asks the platform for them, so
            // in Forms they differ between Android and iOS.
            return NamedFontSizes.TryGetValue(text.Trim(), out var size) ? size : (double)FromString(text, typeof(double));
        }

        public static ImageSource ImageSourceFromString(string text)
        {
            // Only http and https give a URI source here, and any other absolute URI becomes a
            // file name, whereas Forms' converter treats every absolute non-file URI as a URI.
            return Uri.TryCreate(text, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https")
                ? ImageSource.FromUri(uri)
                : ImageSource.FromFile(text);
        }

        static Color ColorFromString(string s)
        {
            // Only "#" hex and the names of Color's static fields are read, whereas Forms'
            // converter also reads rgb(), rgba(), hsl() and hsla() values and a "Color." prefix.
            if (s.StartsWith("#"))
                return Color.FromHex(s);
            var field = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => string.Equals(f.Name, s, StringComparison.OrdinalIgnoreCase));
            return field != null ? (Color)field.GetValue(null) : throw Bad(s, typeof(Color));
        }

        static GridLength GridLengthFromString(string s)
        {
            if (string.Equals(s, "Auto", StringComparison.OrdinalIgnoreCase))
                return GridLength.Auto;
            if (s.EndsWith("*"))
            {
                var factor = s.Length == 1 ? 1 : double.Parse(s.Substring(0, s.Length - 1), CultureInfo.InvariantCulture);
                return new GridLength(factor, GridUnitType.Star);
            }
            return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
        }

        static object StaticMember(Type type, string name)
        {
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field != null)
                return field.GetValue(null);
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
        }

        static double[] Numbers(string s)
        {
            return s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
        }

        static double[] Count(double[] numbers, int count, string s, Type type)
        {
            return numbers.Length == count ? numbers : throw Bad(s, type);
        }

        static FormatException Bad(string s, Type type)
        {
            return new FormatException($"Cannot convert \"{s}\" into {type.Name}");
        }
    }
}
