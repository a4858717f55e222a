/*
 * A Xamarin.Forms view that bridges a hosted web page and native code through string messages.
 * InvokeAction parses a JSON message into a key, a value and a callback name, looks up the handler
 * stored under that key by RegisterAction, and calls it with the value and callback name. Handlers
 * answer through InvokeCallback, which builds a JavaScript call and writes it on the main thread
 * into the two-way EvaluateJavascript property. Cleanup empties the handler table.
 */
using Rentarel.Peltavex.Mobile.DTOs;
using Rentarel.Peltavex.Mobile.Extensions;
using System;
using System.Collections.Generic;
using Rentarel.Peltavex.Mobile.Models;
using Rentarel.Peltavex.Mobile.Interfaces;
using Xamarin.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Xamarin.Forms.Internals;

namespace Rentarel.Peltavex.Mobile.Controls
{
    [DesignTimeVisible(true)]
    public class HybridWebView : View, IWebView
    {
        /// <summary>
        /// Handlers keyed by action name. Each handler receives the message value and the callback
        /// name.
        /// </summary>
        private readonly Dictionary<string, Action<string, string>> actions = new Dictionary<string, Action<string, string>>();

        /// <summary>
        /// Accepts only dotted JavaScript identifiers. For example "window.csharpCallback" matches,
        /// while "f()" or "a b" do not, so nothing but a function name reaches the generated
        /// script.
        /// </summary>
        private static readonly Regex CallbackNamePattern =
            new Regex(@"^[A-Za-z_$][A-Za-z0-9_$]*(\.[A-Za-z_$][A-Za-z0-9_$]*)*$", RegexOptions.CultureInvariant);

        public static readonly BindableProperty UriProperty = BindableProperty.Create(propertyName: "Uri", returnType: typeof(string),
            declaringType: typeof(HybridWebView), defaultValue: default(string));

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        public static readonly BindableProperty EvaluateJavascriptProperty =
            BindableProperty.Create(propertyName: "EvaluateJavascript", returnType: typeof(string),
            declaringType: typeof(HybridWebView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string EvaluateJavascript
        {
            get => (string)GetValue(EvaluateJavascriptProperty);
            set => SetValue(EvaluateJavascriptProperty, value);
        }

        public void InvokeCallback(string param, string callback)
        {
            // A null or non-matching callback name is dropped silently, and no script is produced.
            if (callback == null || !CallbackNamePattern.IsMatch(callback))
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                // Backslashes are escaped first so that the backslashes added for quotes and line
                // breaks are not doubled again. For example it's becomes it\'s, and a null param
                // becomes ''.
                var escapedParam = param?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
                // The tick prefix makes each assignment differ from the previous value, so
                // repeating the same call still counts as a property change.
                this.EvaluateJavascript = $"{ DateTime.Now.Ticks}#{callback}('{escapedParam}');";
            });
        }

        public void RegisterAction(string key, Action<string, string> action)
        {
            // Dictionary.Add throws on a key that is already registered.
            actions.Add(key, action);
        }

        public void Cleanup()
        {
            // Loops over a copy of the keys, because assigning through the indexer while
            // enumerating the live key collection can invalidate the enumerator.
            foreach (var key in new List<string>(actions.Keys))
            {
                actions[key] = null;
            }
            actions.Clear();
        }

        public void InvokeAction(string param)
        {
            // Blank or whitespace-only messages are ignored.
            if (string.IsNullOrWhiteSpace(param))
            {
                return;
            }

            var data = param.ParseJson<KeyAndValue>();
            if (actions.ContainsKey(data.Key))
            {
                // Keys with no registered handler are ignored.
                actions[data.Key]?.Invoke(data.Value, data.Callback);
            }
        }
    }
}
