// Stand-in for Xamarin.Forms (not served here): Device, commands, MessagingCenter and DependencyService.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string iOS = "iOS", Android = "Android";

        // Set by the platform's Forms.Init.
        public static string RuntimePlatform { get; set; }

        // There is no UI loop here: the action runs at once on the calling thread, one at a time as on a UI thread.
        internal static readonly object MainThread = new object();

        public static void BeginInvokeOnMainThread(Action action)
        {
            lock (MainThread) action();
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;

        public Command(Action execute) : this(_ => execute()) { }
        public Command(Action<object> execute) { this.execute = execute; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute(parameter);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(parameter => execute((T)parameter)) { }
    }

    public static class MessagingCenter
    {
        static readonly List<(object subscriber, string message, Delegate callback)> subscriptions = new List<(object, string, Delegate)>();

        /// <summary>
        /// Subscribers are held strongly here until Unsubscribe, unlike Xamarin.Forms, which keeps
        /// only weak references to them.
        /// </summary>
        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback) where TSender : class
        {
            lock (subscriptions) subscriptions.Add((subscriber, message, callback));
        }

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            lock (subscriptions) subscriptions.RemoveAll(s => s.subscriber == subscriber && s.message == message && s.callback is Action<TSender, TArgs>);
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            lock (subscriptions) foreach (var s in subscriptions.ToArray())
                if (s.message == message && s.callback is Action<TSender, TArgs> callback) callback(sender, args);
        }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            implementations[typeof(T)] = typeof(TImpl);
            instances.Remove(typeof(T));
        }

        /// <summary>
        /// Only types given to Register are found, whereas Xamarin.Forms also finds types marked
        /// with the Dependency attribute; an unknown T gives null.
        /// </summary>
        public static T Get<T>() where T : class
        {
            if (!instances.TryGetValue(typeof(T), out var instance) && implementations.TryGetValue(typeof(T), out var type))
                instances[typeof(T)] = instance = Activator.CreateInstance(type);
            return (T)instance;
        }
    }
}
