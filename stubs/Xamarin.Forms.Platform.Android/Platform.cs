// Stand-in for Xamarin.Forms.Platform.Android (not served here): starts Forms in an activity, creates the
// renderers that the app exports for its elements, and hands the back button to the page.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            Handler = handler;
            Target = target;
        }

        public Type Handler { get; }
        public Type Target { get; }
    }

    public static class Forms
    {
        internal static readonly Dictionary<Type, Type> Renderers = new Dictionary<Type, Type>();

        public static void Init(Context activity, Bundle bundle)
        {
            Device.RuntimePlatform = Device.Android;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (var export in assembly.GetCustomAttributes<ExportRendererAttribute>())
                    Renderers[export.Handler] = export.Target;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public class FormsAppCompatActivity : Activity
    {
        Application application;

        /// <summary>
        /// Renderers are made once here, and only for elements already in the tree; in
        /// Xamarin.Forms, pages pushed later get renderers too.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            this.application = application;
            foreach (var element in application.Descendants())
                if (Forms.Renderers.TryGetValue(element.GetType(), out var renderer))
                    ((IVisualElementRenderer)Activator.CreateInstance(renderer, this)).SetElement((VisualElement)element);
        }

        public override void OnBackPressed()
        {
            if (!application.MainPage.SendBackButtonPressed()) base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View
    {
        protected ViewRenderer(Context context) { Context = context; }

        protected Context Context { get; }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (TView)element;
            Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TView>(oldElement, Element));
        }

        protected void SetNativeControl(TNativeView control) => Control = control;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }
}
