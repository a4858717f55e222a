// The start: plays Android's part for MainActivity, and the page and the phone's user from standard input.
// Lines: a page message ({"key":…}) to jsBridge.invokeAction, "back" for the back button, "tap NAME" on the page on top.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Android.Webkit;
using Plugin.CameraView.Abstractions;
using Plugin.Media;
using Rentarel.Peltavex.Mobile.Droid;
using Xamarin.Essentials;
using Xamarin.Forms;

// Echoes loaded URLs, run scripts and share requests on the console, applies the argument pairs to
// the camera, GPS and permissions, then creates MainActivity and prints each page that comes on
// top. Page messages go to the WebView that last loaded a URL; input is read until it ends, then
// the activity is destroyed.
WebView page = null;
WebView.UrlLoaded += (webView, url) => { page = (WebView)webView; Console.WriteLine("load: " + url); };
WebView.ScriptEvaluated += (webView, script) => Console.WriteLine("run: " + script);
Share.Requested += request => Console.WriteLine($"share: {request.Uri} | {request.Subject} | {request.Text} | {request.Title}");

// Arguments come in name and value pairs, and unknown names are skipped: --location 60.17,24.94,12
// gives latitude 60.17, longitude 24.94 and accuracy 12.
for (var i = 0; i + 1 < args.Length; i += 2)
{
    var value = args[i + 1];
    switch (args[i])
    {
        case "--picture":
            CameraPreview.Picture = CrossMedia.Current.CameraPicture = File.ReadAllBytes(value);
            break;
        // Must stay above the plain --location case, which would otherwise try to parse off as
        // numbers.
        case "--location" when value == "off":
            Geolocation.IsEnabled = false;
            break;
        case "--location":
            var fix = Array.ConvertAll(value.Split(','), part => double.Parse(part, CultureInfo.InvariantCulture));
            Geolocation.Fix = new Location(fix[0], fix[1]) { Accuracy = fix[2] };
            break;
        case "--allow":
            Permissions.Allowed.UnionWith(value.Split(','));
            break;
    }
}

var activity = new MainActivity();
activity.PerformCreate(null);
var navigation = (NavigationPage)Application.Current.MainPage;
Console.WriteLine("page: " + navigation.CurrentPage.GetType().Name);
navigation.PropertyChanged += (sender, e) =>
{
    if (e.PropertyName == nameof(NavigationPage.CurrentPage)) Console.WriteLine("page: " + navigation.CurrentPage.GetType().Name);
};

string line;
while ((line = Console.ReadLine()) != null)
{
    // A tap is retried, with the page on top read afresh each time, until its name is found or
    // 2000 ms pass; any other line is ignored.
    if (line.StartsWith("{")) page.CallInterface("jsBridge", "invokeAction", line);
    else if (line == "back") activity.OnBackPressed();
    else if (line.StartsWith("tap ") && !SpinWait.SpinUntil(() => navigation.CurrentPage.Tap(line.Substring(4)), 2000))
        Console.WriteLine("nothing to tap: " + line.Substring(4));
}
activity.PerformDestroy();
