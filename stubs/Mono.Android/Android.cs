// Stand-in for Mono.Android (the phone; not served here): the Android types that this app calls.
// The host plays Android's part: it starts and ends the activity and plays the page in the WebView.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Java.Interop;

namespace Java.Lang
{
    public class Object { }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string name) { Name = name; }

        public string Name { get; }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // Ids of library resources need no update here: the app is one assembly.
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            if (pid == MyPid()) Environment.Exit(0);
            System.Diagnostics.Process.GetProcessById(pid).Kill();
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { SensorLandscape }

    public enum LaunchMode { SingleTask }

    [Flags]
    public enum ConfigChanges { Orientation = 1, ScreenSize = 2 }

    public enum PackageInfoFlags { }

    public class PackageInfo
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        readonly XElement manifest;

        internal PackageManager(XElement manifest) { this.manifest = manifest; }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != (string)manifest.Attribute("package")) throw new ArgumentException("Package not found: " + packageName);
            return new PackageInfo { VersionName = (string)manifest.Attribute(AndroidNs + "versionName") };
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        XElement manifest;

        // The app's AndroidManifest.xml, embedded in the assembly of the app's activity.
        XElement Manifest => manifest ??= XElement.Load(GetType().Assembly.GetManifestResourceStream("AndroidManifest.xml"));

        public string PackageName => (string)Manifest.Attribute("package");
        public PackageManager PackageManager => new PackageManager(Manifest);
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() { }

        // Host side: what Android does to start and to end the activity.
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformDestroy() => OnDestroy();

        public bool IsChangingConfigurations { get; private set; }

        // A configuration change the activity does not handle (dark mode, locale): destroyed and created again.
        public void Recreate()
        {
            IsChangingConfigurations = true;
            OnDestroy();
            IsChangingConfigurations = false;
            // Android passes the saved state to OnCreate, but this stub passes an empty Bundle.
            OnCreate(new Bundle());
        }
    }
}

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback { }

    public class WebSettings
    {
        public bool JavaScriptEnabled { get; set; }
    }

    public class WebView
    {
        readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebView(Context context) { }

        // Host side: the screen shows each page the WebView loads and each script it runs.
        public static event EventHandler<string> UrlLoaded, ScriptEvaluated;

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// In this stub the object can be called at once. On Android it appears only after the page
        /// next loads.
        /// </summary>
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => interfaces[interfaceName] = obj;

        public void LoadUrl(string url) => UrlLoaded?.Invoke(this, url);

        /// <summary>
        /// This stub ignores the result callback, while Android calls it with the script's result.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => ScriptEvaluated?.Invoke(this, script);

        // Host side: the page's script calls interfaceName.method(argument), as Android allows it.
        public void CallInterface(string interfaceName, string method, string argument)
        {
            if (!Settings.JavaScriptEnabled || !interfaces.TryGetValue(interfaceName, out var target)) return;
            target.GetType().GetMethods()
                .Single(m => m.GetCustomAttribute<ExportAttribute>()?.Name == method && m.IsDefined(typeof(JavascriptInterfaceAttribute)))
                .Invoke(target, new object[] { argument });
        }
    }
}
