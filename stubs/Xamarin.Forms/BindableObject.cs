// Stand-in for Xamarin.Forms (not served here): bindable objects, one-way bindings and inherited binding contexts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, OneWay, TwoWay }

    public sealed class BindableProperty
    {
        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public object DefaultValue { get; private set; }

        /// <summary>
        /// defaultBindingMode is ignored in this stub and values only flow from source to target,
        /// unlike Xamarin.Forms, which honours TwoWay.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType,
            object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay)
        {
            return new BindableProperty
            {
                PropertyName = propertyName,
                ReturnType = returnType,
                DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null)
            };
        }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase { }

    public sealed class Binding : BindingBase
    {
        INotifyPropertyChanged source;
        Action<object> target;

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        // Pushes Path of the context to the target now and on each change of it.
        internal void Apply(object context, Action<object> setter)
        {
            if (source != null) source.PropertyChanged -= SourceChanged;
            target = setter;
            source = context as INotifyPropertyChanged;
            if (source != null) source.PropertyChanged += SourceChanged;
            if (context != null) Push(context);
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Path) Push(sender);
        }

        void Push(object context)
        {
            // Path is taken as one property name here; Xamarin.Forms also follows dotted paths
            // such as User.Name, and indexers.
            var value = context.GetType().GetProperty(Path).GetValue(context);
            target(Converter == null ? value : Converter.Convert(value, null, ConverterParameter, CultureInfo.CurrentCulture));
        }
    }

    public class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly List<(Binding binding, Action<object> setter)> bindings = new List<(Binding, Action<object>)>();
        object bindingContext;
        internal bool hasBindingContext;
        internal BindableObject inheritedFrom;

        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext
        {
            get => hasBindingContext ? bindingContext : inheritedFrom?.BindingContext;
            set
            {
                bindingContext = value;
                hasBindingContext = true;
                OnBindingContextChanged();
            }
        }

        public object GetValue(BindableProperty property) => values.TryGetValue(property, out var value) ? value : property.DefaultValue;

        public void SetValue(BindableProperty property, object value)
        {
            if (Equals(GetValue(property), value)) return;
            values[property] = value;
            OnPropertyChanged(property.PropertyName);
        }

        public void SetBinding(BindableProperty property, BindingBase binding)
        {
            Action<object> setter = value => SetValue(property, value);
            bindings.Add(((Binding)binding, setter));
            ((Binding)binding).Apply(BindingContext, setter);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal virtual void OnBindingContextChanged()
        {
            foreach (var (binding, setter) in bindings) binding.Apply(BindingContext, setter);
        }
    }
}
