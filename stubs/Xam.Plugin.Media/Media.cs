// Stand-in for Xam.Plugin.Media (the phone's camera and gallery; not served here).
// Whether there is a camera, the picture it takes and the file picked in the gallery are set by the host.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Medium }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool RotateImage { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        // Host side; a null picture or file: the user took or picked none.
        public bool IsCameraAvailable { get; set; } = true;
        public byte[] CameraPicture { get; set; }
        public string PickedFile { get; set; }

        public bool IsTakePhotoSupported => IsCameraAvailable;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            if (CameraPicture == null) return Task.FromResult<MediaFile>(null);
            var path = Path.Combine(Path.GetTempPath(), options.Directory, options.Name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, CameraPicture);
            return Task.FromResult(new MediaFile(path));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options) =>
            Task.FromResult(PickedFile == null ? null : new MediaFile(PickedFile));
    }
}
