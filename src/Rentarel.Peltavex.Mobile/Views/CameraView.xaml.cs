/*
 * Shows a camera page for the chosen camera side. A tap starts a capture unless one is already
 * flagged as in progress. Back or confirm first pops the page, then raises a cancel event or a
 * photo event that carries the view model's current photo.
 */
using Plugin.CameraView.Abstractions;
using System;
using Rentarel.Peltavex.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rentarel.Peltavex.Mobile.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CameraView : ContentPage
	{
		public CameraView (CameraOptions cameraSide)
		{
			InitializeComponent ();
			BindingContext = new CameraViewModel (cameraSide);
		}

        private void TakePhoto_Tapped (object sender, System.EventArgs e)
        {
            var viewModel = BindingContext as CameraViewModel;
            // The flag is set before the capture starts, so repeated taps are ignored while it
            // stays true.
            if (viewModel.TakingPhoto == false)
            {
                viewModel.TakingPhoto = true;
                Camera.TakePhoto();
            }
        }

        private async void BackButton_Tapped (object sender, System.EventArgs e)
        {
            await Navigation.PopAsync ();
            OnCancel?.Invoke (this, new EventArgs ());
        }

        private async void Confirm_Tapped (object sender, System.EventArgs e)
        {
            // The page is popped before the event fires, so handlers run after it has left the
            // navigation stack.
            await this.Navigation.PopAsync ();

            var viewModel = BindingContext as CameraViewModel;
            OnTakePhoto?.Invoke (this,
                new CameraEventArgs(viewModel.Photo));
        }

        public event TakePhotoEventHandler    OnTakePhoto;
        public event EventHandler             OnCancel;
    }
}
