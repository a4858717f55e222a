// Stand-in for Xamarin.Forms (not served here): the elements, pages and navigation that this app's XAML and code name.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public class Element : BindableObject
    {
        readonly List<BindableObject> owned = new List<BindableObject>();

        public Element Parent { get; private set; }
        public string StyleId { get; set; }

        // Makes this the parent of a child element, gesture recognizer or trigger, which inherits its binding context.
        internal void Adopt(BindableObject child)
        {
            owned.Add(child);
            child.inheritedFrom = this;
            if (child is Element element) element.Parent = this;
            if (!child.hasBindingContext) child.OnBindingContextChanged();
        }

        internal void Disown(BindableObject child) => owned.Remove(child);

        internal override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in owned.Where(c => !c.hasBindingContext)) child.OnBindingContextChanged();
        }

        protected IList<T> Owned<T>()
        {
            var items = new ObservableCollection<T>();
            items.CollectionChanged += (sender, e) => { foreach (BindableObject item in e.NewItems) Adopt(item); };
            return items;
        }

        public IEnumerable<Element> Descendants() => owned.OfType<Element>().SelectMany(e => new[] { e }.Concat(e.Descendants()));

        // Host side: the user taps the first button or tappable view that NAME names: its x:Name, text, image or Tapped handler.
        public bool Tap(string name)
        {
            // Descendants lists each element before its own children, so an outer tappable frame
            // holding a label with the name wins over a button inside it.
            lock (Device.MainThread) foreach (var element in Descendants())
            {
                if (element is Button button && (button.Text == name || (button as ImageButton)?.Source?.File == name))
                {
                    button.SendClicked();
                    return true;
                }
                var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null && (element.StyleId == name || tap.HandlerNames.Contains(name) || element.Descendants().OfType<Label>().Any(l => l.Text == name)))
                {
                    tap.SendTapped((View)element);
                    return true;
                }
            }
            return false;
        }
    }

    public class ResourceDictionary : Dictionary<string, object> { }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create("IsVisible", typeof(bool), typeof(VisualElement), true);

        public VisualElement() { Triggers = Owned<TriggerBase>(); }

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public double Opacity { get; set; } = 1;
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        public bool InputTransparent { get; set; }
        public ResourceDictionary Resources { get; set; }
        public IList<TriggerBase> Triggers { get; }
    }

    public class View : VisualElement
    {
        public View() { GestureRecognizers = Owned<GestureRecognizer>(); }

        public IList<GestureRecognizer> GestureRecognizers { get; }
    }

    public class Layout : View
    {
        public Layout() { Children = Owned<View>(); }

        public IList<View> Children { get; }
    }

    public class Grid : Layout { }

    public class StackLayout : Layout { }

    public class ContentView : View
    {
        View content;
        public View Content { get => content; set { content = value; Adopt(value); } }
    }

    public class Frame : ContentView { }

    public class Label : View
    {
        /// <summary>
        /// Text is a plain property in this stub, so it cannot be bound; in Xamarin.Forms it is
        /// bindable through TextProperty.
        /// </summary>
        public string Text { get; set; }
    }

    public class ImageSource
    {
        public string File { get; private set; }
        public Func<Stream> Stream { get; private set; }

        public static ImageSource FromFile(string file) => new ImageSource { File = file };
        public static ImageSource FromStream(Func<Stream> stream) => new ImageSource { Stream = stream };
        public static implicit operator ImageSource(string file) => FromFile(file);
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(Image));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    }

    public class Button : View
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(Button));

        public string Text { get; set; }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public event EventHandler Clicked;

        public void SendClicked()
        {
            Command?.Execute(null);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// ImageButton derives from Button in this stub, so it shares Command, Clicked and the button
    /// branch of Tap; in Xamarin.Forms it derives from View.
    /// </summary>
    public class ImageButton : Button
    {
        public ImageSource Source { get; set; }
    }

    public class GestureRecognizer : Element { }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TapGestureRecognizer));

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public event EventHandler Tapped;

        internal IEnumerable<string> HandlerNames => Tapped?.GetInvocationList().Select(d => d.Method.Name) ?? Enumerable.Empty<string>();

        public void SendTapped(View sender)
        {
            Command?.Execute(null);
            Tapped?.Invoke(sender, EventArgs.Empty);
        }
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
    }

    public class Page : VisualElement
    {
        INavigation navigation;

        public INavigation Navigation => navigation ??= new NavigationProxy(this);

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        protected virtual bool OnBackButtonPressed() => false;
    }

    public class ContentPage : Page
    {
        View content;
        public View Content { get => content; set { content = value; Adopt(value); } }
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.Create("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);

        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root) { Push(root); }

        public Page CurrentPage => stack[stack.Count - 1];

        internal void Push(Page page)
        {
            stack.Add(page);
            Adopt(page);
            OnPropertyChanged(nameof(CurrentPage));
        }

        internal Page Pop()
        {
            var page = CurrentPage;
            stack.Remove(page);
            Disown(page);
            OnPropertyChanged(nameof(CurrentPage));
            return page;
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage.SendBackButtonPressed()) return true;
            if (stack.Count == 1) return false;
            Pop();
            return true;
        }
    }

    public class Application : Element
    {
        Page mainPage;

        public Application() { Current = this; }

        public static Application Current { get; set; }
        public Page MainPage { get => mainPage; set { mainPage = value; Adopt(value); } }
    }
}

namespace Xamarin.Forms.Internals
{
    // A page's Navigation: pushes and pops on the NavigationPage that the page is in when it is used.
    public class NavigationProxy : INavigation
    {
        readonly Element owner;

        public NavigationProxy(Element owner) { this.owner = owner; }

        NavigationPage Host
        {
            get
            {
                for (var element = owner; element != null; element = element.Parent)
                    if (element is NavigationPage navigationPage) return navigationPage;
                throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            }
        }

        public Task PushAsync(Page page)
        {
            Host.Push(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => Task.FromResult(Host.Pop());
    }
}
