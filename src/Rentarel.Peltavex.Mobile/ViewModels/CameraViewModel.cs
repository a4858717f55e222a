/*
 * Holds the state of a camera screen: which camera side is active and the captured photo bytes,
 * exposed to a view through three commands. Captured bytes arrive through TakePhotoCommand and are
 * stored in Photo. ClearPhotoCommand empties Photo again, and SwitchCameraCommand flips the active
 * side.
 */
using Plugin.CameraView.Abstractions;
using System.Windows.Input;
using Xamarin.Forms;

namespace Rentarel.Peltavex.Mobile.ViewModels
{
    public class CameraViewModel : BaseViewModel
    {
        public CameraViewModel(CameraOptions cameraSide)
        {
            CameraSide = cameraSide;

            this.SwitchCameraCommand = new Command(SwitchCameraAction);
            // Typed command: its parameter must be the byte array, which becomes Photo.
            this.TakePhotoCommand = new Command<byte[]>(this.TakePhoto);
            this.ClearPhotoCommand = new Command(this.ClearPhoto);
        }

        byte[] photo;
        public byte[] Photo
        {
            get { return photo; }
            set { SetProperty(ref photo, value); }
        }

        public bool TakingPhoto { get; set; }

        CameraOptions cameraSide;
        public CameraOptions CameraSide
        {
            get { return cameraSide; }
            set { SetProperty(ref cameraSide, value); }
        }

        public ICommand SwitchCameraCommand { get; set; }
        public ICommand TakePhotoCommand { get; set; }
        public ICommand ClearPhotoCommand { get; set; }

        public void TakePhoto(byte[] buffer)
        {
            this.Photo = buffer;
        }

        public void ClearPhoto()
        {
            this.Photo = null;
            // TakingPhoto is a plain auto-property, so this reset raises no change notification.
            this.TakingPhoto = false;
        }

        public void SwitchCameraAction()
        {
            // Back becomes Front, while Front or any other value becomes Back.
            this.CameraSide = this.CameraSide == CameraOptions.Back ? CameraOptions.Front : CameraOptions.Back;

        }
    }
}
