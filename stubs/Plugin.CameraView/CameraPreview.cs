// Stand-in for Plugin.CameraView (the phone's camera preview; not served here). The picture the camera takes is set by the host.
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.CameraView.Abstractions
{
    public enum CameraOptions { Rear, Front, Back = Rear }

    public class CameraPreview : View
    {
        public static readonly BindableProperty CameraSideProperty = BindableProperty.Create("CameraSide", typeof(CameraOptions), typeof(CameraPreview));
        public static readonly BindableProperty OnTakePhotoCommandProperty = BindableProperty.Create("OnTakePhotoCommand", typeof(ICommand), typeof(CameraPreview));

        // Host side: the picture the camera takes.
        public static byte[] Picture { get; set; }

        public CameraOptions CameraSide { get => (CameraOptions)GetValue(CameraSideProperty); set => SetValue(CameraSideProperty, value); }
        public ICommand OnTakePhotoCommand { get => (ICommand)GetValue(OnTakePhotoCommandProperty); set => SetValue(OnTakePhotoCommandProperty, value); }

        public void TakePhoto() => OnTakePhotoCommand?.Execute(Picture);
    }
}
