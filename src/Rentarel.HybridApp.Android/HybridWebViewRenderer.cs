/*
 * Shows a HybridWebView as an Android WebView linked both ways. The page's script calls
 * jsBridge.invokeAction, and JSBridge passes that call to the element's InvokeAction. The shared
 * code answers by setting EvaluateJavascript, which the renderer runs in the page.
 * OnElementChanged registers the bridge before loading Uri, so the loaded page can already reach
 * it.
 */
using System.ComponentModel;
using Android.Content;
using Android.Webkit;
using Java.Interop;
using Rentarel.Peltavex.Mobile.Controls;
using Rentarel.Peltavex.Mobile.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(HybridWebView), typeof(HybridWebViewRenderer))]
namespace Rentarel.Peltavex.Mobile.Droid
{
    public class HybridWebViewRenderer : ViewRenderer<HybridWebView, WebView>
    {
        public HybridWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HybridWebView> e)
        {
            base.OnElementChanged(e);
            // On detach NewElement is null, and no WebView is built.
            if (e.NewElement == null)
            {
                return;
            }

            var webView = new WebView(Context);
            webView.Settings.JavaScriptEnabled = true;
            webView.AddJavascriptInterface(new JSBridge(e.NewElement), "jsBridge");
            SetNativeControl(webView);
            Control.LoadUrl(e.NewElement.Uri);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == HybridWebView.EvaluateJavascriptProperty.PropertyName)
            {
                // The value is "ticks#script": the ticks make each new script a change.
                var script = Element.EvaluateJavascript;
                // Runs only the part after the first '#', so "12#cb('x');" runs cb('x');. The null
                // callback means the script's result is dropped.
                Control.EvaluateJavascript(script.Substring(script.IndexOf('#') + 1), null);
            }
        }
    }

    public class JSBridge : Java.Lang.Object
    {
        readonly HybridWebView hybridWebView;

        public JSBridge(HybridWebView hybridWebView)
        {
            this.hybridWebView = hybridWebView;
        }

        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            hybridWebView.InvokeAction(data);
        }
    }
}
