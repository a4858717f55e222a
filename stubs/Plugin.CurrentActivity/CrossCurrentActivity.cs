// Stand-in for Plugin.CurrentActivity (not served here): only Init, which keeps the app's activity.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }

    public class CurrentActivityImplementation
    {
        public Activity Activity { get; private set; }

        /// <summary>
        /// This stub keeps only this activity, while the plugin also follows activities started
        /// later.
        /// </summary>
        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}
