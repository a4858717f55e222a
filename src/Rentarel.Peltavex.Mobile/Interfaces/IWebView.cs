/*
 * The two operations that native handlers need from the web bridge: registering an action and
 * answering a callback.
 */
using System;

namespace Rentarel.Peltavex.Mobile.Interfaces
{
    public interface IWebView
    {
        void InvokeCallback(string param, string callback);

        void RegisterAction(string key, Action<string, string> action);
    }
}
