/*
 * Code-behind for the main page. It builds a web address ending in a random rnd value from 99999
 * to 9999999 and passes it, with the page's navigation and its HybridView control, to a
 * MainViewModel used as binding context.
 */
using Rentarel.Peltavex.Mobile.Controls;
using Rentarel.Peltavex.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rentarel.Peltavex.Mobile.Views
{
    public class CameraEventArgs : EventArgs
    {
        public byte[] Picture { get; set; }

        public CameraEventArgs(byte[] picture)
        {
            Picture = picture;
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainView : ContentPage
    {
        public MainView()
        {
            InitializeComponent();

            var rnd = new Random();
            string url = $"https://webview.mobileapp.example?rnd={rnd.Next(99999, 10000000)}";
            BindingContext = new MainViewModel(this.Navigation, HybridView, url);
        }

        protected override bool OnBackButtonPressed()
        {
            HybridView.InvokeCallback(null, "window.backButton");
            // Returning true stops default back navigation; the press is passed to HybridView as
            // window.backButton instead.
            return true;
        }
    }
}
