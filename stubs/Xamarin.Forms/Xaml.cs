// Stand-in for Xamarin.Forms' XAML (not served here): builds a page from its embedded .xaml at run time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) where TXaml : VisualElement
        {
            using (var stream = callingType.Assembly.GetManifestResourceStream(callingType.Name + ".xaml"))
                new XamlLoader(view).Fill(view, XElement.Load(stream));
            return view;
        }
    }

    sealed class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        readonly VisualElement root;

        public XamlLoader(VisualElement root) { this.root = root; }

        public void Fill(object target, XElement node)
        {
            foreach (var attribute in node.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || attribute.Name == X + "Key" || attribute.Name == X + "Class") continue;
                if (attribute.Name == X + "Name") Name((Element)target, attribute.Value);
                else Set(target, attribute.Name.LocalName, attribute.Value);
            }
            foreach (var child in node.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    Add(target, null, child);
                    continue;
                }
                // A property element that names no member (an OnPlatform margin) only changes the look.
                var property = target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1));
                if (property != null)
                    foreach (var item in child.Elements()) Add(target, property, item);
            }
        }

        void Add(object target, PropertyInfo property, XElement node)
        {
            var value = Create(node);
            var key = (string)node.Attribute(X + "Key");
            if (key != null)
            {
                ((IDictionary)target)[key] = value;
                return;
            }
            property ??= target.GetType().GetProperty("Content") ?? target.GetType().GetProperty("Children");
            if (property.GetValue(target) is IList list) list.Add(value);
            else property.SetValue(target, value);
        }

        object Create(XElement node)
        {
            var ns = node.Name.NamespaceName;
            Type type;
            if (ns.StartsWith("clr-namespace:"))
            {
                var parts = ns.Substring("clr-namespace:".Length).Split(";assembly=");
                var assembly = parts.Length > 1 ? Assembly.Load(parts[1]) : root.GetType().Assembly;
                type = assembly.GetType(parts[0] + "." + node.Name.LocalName, true);
            }
            else type = FormsType(node.Name.LocalName);
            var value = Activator.CreateInstance(type);
            Fill(value, node);
            return value;
        }

        static Type FormsType(string name) => typeof(Element).Assembly.GetType("Xamarin.Forms." + name, true);

        void Name(Element target, string name)
        {
            target.StyleId = name;
            root.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(root, target);
        }

        void Set(object target, string name, string text)
        {
            var dot = name.IndexOf('.');
            if (dot > 0)
            {
                var attached = (BindableProperty)FormsType(name.Substring(0, dot)).GetField(name.Substring(dot + 1) + "Property").GetValue(null);
                ((BindableObject)target).SetValue(attached, Literal(text, attached.ReturnType));
                return;
            }
            var type = target.GetType();
            var handler = type.GetEvent(name);
            if (handler != null)
            {
                var method = root.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, method));
                return;
            }
            var property = type.GetProperty(name);
            if (text.StartsWith("{"))
            {
                var value = Markup(text);
                var bindable = type.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                if (value is Binding binding && bindable != null) ((BindableObject)target).SetBinding((BindableProperty)bindable.GetValue(null), binding);
                else property.SetValue(target, value);
            }
            // A literal that names no member (a colour, size, margin or font) only changes the look.
            else property?.SetValue(target, Literal(text, property.PropertyType));
        }

        // {StaticResource Key} or {Binding Path, Name=Value, ...}
        object Markup(string text)
        {
            // Only StaticResource is told apart, and only the root's Resources are searched,
            // whereas Xamarin.Forms also walks up to Application.Resources; any other extension,
            // such as {DynamicResource Accent}, becomes a Binding with Path Accent.
            var body = text.Substring(1, text.Length - 2).Trim();
            var space = body.IndexOf(' ');
            var arguments = space < 0 ? new List<string>() : Arguments(body.Substring(space + 1));
            if (body.StartsWith("StaticResource")) return root.Resources[arguments[0]];
            var binding = new Binding();
            foreach (var argument in arguments)
            {
                var equals = argument.IndexOf('=');
                if (equals < 0) binding.Path = argument;
                else
                {
                    var value = argument.Substring(equals + 1).Trim();
                    typeof(Binding).GetProperty(argument.Substring(0, equals).Trim()).SetValue(binding, value.StartsWith("{") ? Markup(value) : value);
                }
            }
            return binding;
        }

        static List<string> Arguments(string text)
        {
            var arguments = new List<string>();
            int depth = 0, start = 0;
            for (var i = 0; i <= text.Length; i++)
            {
                if (i == text.Length || text[i] == ',' && depth == 0)
                {
                    arguments.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
                else if (text[i] == '{') depth++;
                else if (text[i] == '}') depth--;
            }
            return arguments;
        }

        /// <summary>
        /// Text becomes a value through an implicit conversion from string or Convert.ChangeType,
        /// so Source="logo.png" calls ImageSource's operator, whereas Xamarin.Forms goes through
        /// type converters.
        /// </summary>
        static object Literal(string text, Type type)
        {
            if (type == typeof(object) || type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text);
            var cast = type.GetMethod("op_Implicit", new[] { typeof(string) });
            return cast != null ? cast.Invoke(null, new object[] { text }) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
