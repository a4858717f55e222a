// Stand-in for Acr.UserDialogs (not served here): only Init, which keeps how to find the activity the dialogs show on.
using System;
using Android.App;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        public static Func<Activity> TopActivity { get; private set; }

        public static void Init(Func<Activity> topActivityFunc) => TopActivity = topActivityFunc;
    }
}
