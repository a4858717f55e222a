/*
 * Starts the app on Android. After Forms.Init it registers UnityGame as the IPeltavexGame service,
 * so the game is in place before App loads.
 */
using Android.OS;
using Rentarel.Peltavex.Mobile.DependencyServices;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rentarel.Peltavex.Mobile.Droid
{
    public class PeltavexMainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            DependencyService.Register<IPeltavexGame, UnityGame>();
            LoadApplication(new App());
        }
    }
}
