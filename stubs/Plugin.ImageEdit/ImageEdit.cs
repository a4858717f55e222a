// Stand-in for Plugin.ImageEdit (not served here): hands the work on to SkiaSharp.
using System;
using System.Threading.Tasks;
using Plugin.ImageEdit.Abstractions;
using SkiaSharp;

namespace Plugin.ImageEdit.Abstractions
{
    public interface IEditableImage : IDisposable
    {
        byte[] ToJpeg(float quality);
    }
}

namespace Plugin.ImageEdit
{
    public static class CrossImageEdit
    {
        public static ImageEditImplementation Current { get; } = new ImageEditImplementation();
    }

    public class ImageEditImplementation
    {
        public Task<IEditableImage> CreateImageAsync(byte[] imageArray) =>
            Task.FromResult<IEditableImage>(new EditableImage(SKBitmap.Decode(imageArray)));
    }

    sealed class EditableImage : IEditableImage
    {
        readonly SKBitmap bitmap;

        public EditableImage(SKBitmap bitmap) { this.bitmap = bitmap; }

        public byte[] ToJpeg(float quality)
        {
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Jpeg, (int)quality))
                return data.ToArray();
        }

        public void Dispose() => bitmap.Dispose();
    }
}
