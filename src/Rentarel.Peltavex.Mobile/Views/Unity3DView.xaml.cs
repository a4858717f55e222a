/*
 * Page whose button handler resolves the platform IPeltavexGame implementation through
 * DependencyService and opens the game identified by a fixed name.
 */
using Rentarel.Peltavex.Mobile.DependencyServices;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rentarel.Peltavex.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Unity3DView : ContentPage
    {
        public Unity3DView()
        {
            InitializeComponent();
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            DependencyService.Get<IPeltavexGame>().OpenGame("MotoOitoPack");
        }
    }
}
