// Stand-in for Xamarin.Forms' resources: ResourceDictionary (with merged dictionaries), Style and Setter (kept, not
// applied: they only change looks), OnPlatform/On, and Xamarin.Forms.Internals' NameScope.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    /// <summary>
    /// A lookup searches the dictionary's own entries and then its merged dictionaries. Style,
    /// Setter and OnPlatform only hold what XAML gives them. OnPlatform resolves to its entry for
    /// Device.RuntimePlatform, converted through Values.ConvertTo, when it is cast to T or provides
    /// its value. NameScope is a plain map from names to objects.
    /// </summary>
    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public object this[string key]
        {
            get => TryGetValue(key, out var value) ? value
                : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => values[key] = value;
        }

        public IEnumerable<string> Keys => values.Keys;
        public int Count => values.Count;

        public void Add(string key, object value)
        {
            if (values.ContainsKey(key))
                throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
            values.Add(key, value);
        }

        // An implicit style is kept under its target type's name.
        public void Add(Style style)
        {
            values[style.TargetType.FullName] = style;
        }

        public void Add(ResourceDictionary mergedResourceDictionary)
        {
            MergedDictionaries.Add(mergedResourceDictionary);
        }

        public bool ContainsKey(string key) => values.ContainsKey(key);
        public bool Remove(string key) => values.Remove(key);

        // This dictionary first, then the merged ones, the last merged first.
        public bool TryGetValue(string key, out object value)
        {
            if (values.TryGetValue(key, out value))
                return true;
            foreach (var merged in MergedDictionaries.Reverse())
            {
                if (merged.TryGetValue(key, out value))
                    return true;
            }
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    // The property is kept by name and the value as written: styles are visual and are not applied.
    public sealed class Setter
    {
        public string Property { get; set; }
        public object Value { get; set; }
    }

    // Made by the XAML loader, which keeps the value it provides in place of the object itself.
    internal interface IXamlValueProvider
    {
        object ProvideValue();
    }

    public sealed class On
    {
        public IList<string> Platform { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty("Platforms")]
    public sealed class OnPlatform<T> : IXamlValueProvider
    {
        public IList<On> Platforms { get; } = new List<On>();
        public T Default { get; set; }

        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var on = onPlatform.Platforms.FirstOrDefault(p => p.Platform != null && p.Platform.Contains(Device.RuntimePlatform));
            return on == null ? onPlatform.Default : (T)Values.ConvertTo(on.Value, typeof(T));
        }

        object IXamlValueProvider.ProvideValue() => (T)this;
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
        void UnregisterName(string name);
    }

    public class NameScope : INameScope
    {
        public static readonly BindableProperty NameScopeProperty =
            BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope));

        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        // The names registered here, for the host's screen (stubs/Host) to name what it shows.
        public IReadOnlyDictionary<string, object> Names => names;

        public object FindByName(string name)
        {
            return names.TryGetValue(name, out var element) ? element : null;
        }

        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name))
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }

        /// <summary>
        /// An unknown name is ignored here, whereas Forms' NameScope throws ArgumentException for a
        /// name that was never registered.
        /// </summary>
        public void UnregisterName(string name)
        {
            names.Remove(name);
        }

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);
    }
}
