// Stand-in for Xamarin.Forms' binding core: BindableObject, BindableProperty, Binding and IValueConverter.
// Values live in a per-object table; a binding reads its path from the binding context by reflection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }

    public sealed class BindableProperty
    {
        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode, BindingPropertyChangedDelegate propertyChanged)
        {
            PropertyName = propertyName;
            ReturnType = returnType;
            DeclaringType = declaringType;
            DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null);
            DefaultBindingMode = defaultBindingMode;
            PropertyChanged = propertyChanged;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType,
            object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            BindingPropertyChangedDelegate propertyChanged = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged);
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType,
            object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            BindingPropertyChangedDelegate propertyChanged = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged);
        }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingBase> bindings = new Dictionary<BindableProperty, BindingBase>();
        object bindingContext;
        bool bindingContextSet;
        BindableProperty applyingBinding;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => bindingContext;
            set
            {
                bindingContextSet = true;
                ChangeBindingContext(value);
            }
        }

        // Gives the object its parent's binding context unless it has one of its own.
        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (!bindable.bindingContextSet)
                bindable.ChangeBindingContext(value);
        }

        void ChangeBindingContext(object value)
        {
            if (ReferenceEquals(bindingContext, value))
                return;
            bindingContext = value;
            foreach (var pair in bindings.ToList())
                Apply(pair.Key, pair.Value);
            OnBindingContextChanged();
            OnPropertyChanged(nameof(BindingContext));
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public object GetValue(BindableProperty property)
        {
            return values.TryGetValue(property, out var value) ? value : property.DefaultValue;
        }

        // As in Forms, a value set from code replaces a one-way binding of the property and feeds a two-way one.
        public void SetValue(BindableProperty property, object value)
        {
            value = Values.ConvertTo(value, property.ReturnType);
            if (applyingBinding != property && bindings.TryGetValue(property, out var binding))
            {
                var mode = binding.EffectiveMode(property);
                if (mode == BindingMode.TwoWay || mode == BindingMode.OneWayToSource)
                    ((Binding)binding).WriteBack(bindingContext, value);
                else
                    bindings.Remove(property);
            }
            var old = GetValue(property);
            values[property] = value;
            if (Equals(old, value))
                return;
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            bindings[targetProperty] = binding;
            Apply(targetProperty, binding);
        }

        /// <summary>
        /// A binding is read only when it is set or when the binding context changes. Nothing
        /// listens to the source's PropertyChanged, unlike Forms, where a change on the source
        /// updates the target.
        /// </summary>
        void Apply(BindableProperty property, BindingBase binding)
        {
            var mode = binding.EffectiveMode(property);
            if (mode == BindingMode.OneWayToSource)
                return;
            if (!((Binding)binding).TryRead(bindingContext, property, out var value))
                return;
            applyingBinding = property;
            try
            {
                SetValue(property, value);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // Forms logs a binding whose value cannot be converted and leaves the target as it was.
            }
            finally
            {
                applyingBinding = null;
            }
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// This stub has no FallbackValue or TargetNullValue, unlike Forms' BindingBase. So an
    /// unfollowable path always gives the property's default, and a null read from the source stays
    /// null.
    /// </summary>
    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }

        internal BindingMode EffectiveMode(BindableProperty property)
        {
            return Mode == BindingMode.Default ? property.DefaultBindingMode : Mode;
        }
    }

    public sealed class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null,
            object converterParameter = null, string stringFormat = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        // The value for the target property; false when there is nothing to read from.
        internal bool TryRead(object context, BindableProperty property, out object value)
        {
            value = null;
            if (context == null)
                return false;
            object current = context;
            foreach (var part in Parts())
            {
                var member = current == null ? null : FindProperty(current.GetType(), part);
                if (member == null)
                {
                    // A path that cannot be followed gives the property's default, as in Forms.
                    value = property.DefaultValue;
                    return true;
                }
                current = member.GetValue(current);
            }
            if (Converter != null)
                current = Converter.Convert(current, property.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
            if (StringFormat != null && property.ReturnType == typeof(string))
                current = string.Format(StringFormat, current);
            value = current;
            return true;
        }

        internal void WriteBack(object context, object value)
        {
            var target = context;
            var parts = Parts();
            if (target == null || parts.Length == 0)
                return;
            for (var i = 0; i < parts.Length - 1 && target != null; i++)
                target = FindProperty(target.GetType(), parts[i])?.GetValue(target);
            var member = target == null ? null : FindProperty(target.GetType(), parts[parts.Length - 1]);
            if (member == null || !member.CanWrite)
                return;
            if (Converter != null)
                value = Converter.ConvertBack(value, member.PropertyType, ConverterParameter, CultureInfo.CurrentUICulture);
            try
            {
                member.SetValue(target, Values.ConvertTo(value, member.PropertyType));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
            }
        }

        /// <summary>
        /// Only dotted property names are split. A part such as "Items[0]", which Forms follows as
        /// an indexer, is looked up here as a property with that literal name, finds nothing, and
        /// gives the default.
        /// </summary>
        string[] Parts()
        {
            if (string.IsNullOrWhiteSpace(Path) || Path.Trim() == ".")
                return new string[0];
            return Path.Split('.').Select(p => p.Trim()).ToArray();
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }
    }
}
