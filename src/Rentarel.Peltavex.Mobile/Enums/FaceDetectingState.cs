/*
 * Three stages of face detection progress.
 */
namespace Rentarel.Peltavex.Mobile.Enums
{
    public enum FaceDetectingState
    {
        NoDetecting,
        Detecting,
        Detected
    }
}
