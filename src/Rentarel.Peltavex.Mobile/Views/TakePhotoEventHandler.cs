/*
 * Signature for camera photo events, carrying the sender and the captured-picture arguments.
 */
namespace Rentarel.Peltavex.Mobile.Views
{
    public delegate void TakePhotoEventHandler(object source, CameraEventArgs e);
}
