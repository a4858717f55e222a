/*
 * Drives the Android start-up through the WebView's static hooks. The test records every page load
 * and script run, then plays the page with CallInterface on the WebView that loaded last.
 * CallInterface reaches JSBridge only through its exported invokeAction method.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Webkit;
using Rentarel.App.Core.Device;
using Rentarel.Peltavex.Mobile.Droid;
using Rentarel.Peltavex.Mobile.Views;
using Xamarin.Forms;
using Xunit;

namespace Rentarel.Peltavex.Tests
{
    // The app as Android starts it: MainActivity, the HybridWebView's renderer and the game.
    public class AndroidTests
    {
        readonly List<string> urls = new List<string>(), scripts = new List<string>();
        WebView webView;
        readonly MainActivity activity = new MainActivity();

        public AndroidTests()
        {
            WebView.UrlLoaded += (sender, url) =>
            {
                urls.Add(url);
                webView = (WebView)sender;
            };
            WebView.ScriptEvaluated += (sender, script) =>
            {
                // Only scripts from the WebView that loaded last are kept, because the static
                // events also fire for WebViews of other activities.
                if (sender == webView) scripts.Add(script);
            };
            // The activity is created only after the handlers are subscribed, so the start's own
            // URL load is recorded.
            activity.PerformCreate(null);
        }

        [Fact]
        public void Start_LoadsTheWebAppAndReadsTheVersion()
        {
            Assert.Matches(@"^https://webview\.mobileapp\.example\?rnd=\d+$", urls.Single());
            Assert.Equal("1.0", RuntimeInfo.PackageVersion);
            Assert.IsType<MainView>(((NavigationPage)Application.Current.MainPage).CurrentPage);

            // The activity is destroyed and created again, as for a configuration change, so the
            // page loads a second time.
            activity.Recreate();
            Assert.Equal(2, urls.Count);
        }

        [Fact]
        public void JsBridge_RunsTheActionAndItsAnswerInThePage()
        {
            webView.CallInterface("jsBridge", "invokeAction", "{\"key\":\"requestPermission\",\"value\":\"[]\",\"callback\":\"cb\"}");
            Assert.Equal("cb('{\"success\":true,\"response\":\"Permissões concedidas\"}');", scripts.Single());
        }

        [Fact]
        public void OpenGame_AnswersTheGameResult()
        {
            webView.CallInterface("jsBridge", "invokeAction", "{\"key\":\"openGame\",\"value\":\"MotoOitoPack\",\"callback\":\"onGame\"}");
            // Each answer goes to its own call's callback. Exactly two scripts show that each
            // GAMEFINISH is answered once.
            webView.CallInterface("jsBridge", "invokeAction", "{\"key\":\"openGame\",\"value\":\"Other\",\"callback\":\"onGame2\"}");
            Assert.Equal(new[] { "onGame('{\"scene\":\"MotoOitoPack\",\"finished\":true}');", "onGame2('{\"scene\":\"Other\",\"finished\":true}');" }, scripts);
        }

        [Fact]
        public void Unity3DView_StartGameOpensMotoOitoPack()
        {
            string result = null;
            MessagingCenter.Subscribe<Application, string>(this, "GAMEFINISH", (sender, r) => result = r);
            Assert.True(new Unity3DView().Tap("Start game"));
            Assert.Equal("{\"scene\":\"MotoOitoPack\",\"finished\":true}", result);
        }
    }
}
