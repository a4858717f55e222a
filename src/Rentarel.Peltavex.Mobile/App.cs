/*
 * Opens on MainView inside a NavigationPage, which later pages are pushed onto.
 */
using Rentarel.Peltavex.Mobile.Views;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile
{
    public class App : Application
    {
        public App()
        {
            MainPage = new NavigationPage(new MainView());
        }
    }
}
