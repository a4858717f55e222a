/*
 * Launcher activity, fixed to landscape and a single task, that sets up the dialog and
 * current-activity plugins and records the app's version name before base startup runs. It ends
 * the whole process once it is truly destroyed.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Plugin.CurrentActivity;
using Rentarel.App.Core.Device;

namespace Rentarel.Peltavex.Mobile.Droid
{
    [Activity(Label = "Rentarel.Peltavex.Mobile",
        Icon = "@mipmap/icon",
        Theme = "@style/MainTheme",
        MainLauncher = true,
        ScreenOrientation = ScreenOrientation.SensorLandscape,
        LaunchMode = LaunchMode.SingleTask,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : PeltavexMainActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The plugins are initialised before base.OnCreate, so they are already set up when
            // the base startup runs.
            Acr.UserDialogs.UserDialogs.Init(() => this);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            RuntimeInfo.PackageVersion = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            base.OnCreate(savedInstanceState);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // While the activity is only being recreated for a configuration change, the process
            // is left running; otherwise it is killed.
            if (!IsChangingConfigurations) Process.KillProcess(Process.MyPid());
        }
    }
}
