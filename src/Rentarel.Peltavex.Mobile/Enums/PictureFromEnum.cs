/*
 * Source of a picture: camera or gallery.
 */
namespace Rentarel.Peltavex.Mobile.Enums
{
    public enum PictureFromEnum
    {
        Camera,
        Gallery
    }
}
