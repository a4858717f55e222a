/*
 * Gets a photo from either the camera or the device gallery through the Media plugin and returns
 * its bytes as a Base64 string. The plugin is initialized on every call, and camera availability
 * is checked before capture. A missing file is reported as an exception with a Portuguese message
 * rather than as a null result.
 */
using Rentarel.Peltavex.Mobile.Enums;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Rentarel.Peltavex.Mobile.ViewModels
{
    public class FileViewModel
    {
        public FileViewModel()
        {
        }

        public async Task<string> GetPicture(PictureFromEnum pictureFrom)
        {
            try
            {
                await CrossMedia.Current.Initialize();

                // Only the camera source is checked; picking from the gallery skips these
                // availability tests.
                if ((pictureFrom == PictureFromEnum.Camera && !CrossMedia.Current.IsCameraAvailable) ||
                    (pictureFrom == PictureFromEnum.Camera && !CrossMedia.Current.IsTakePhotoSupported))
                {
                    throw new Exception("A câmera não está disponível");
                }

                MediaFile file;

                if (pictureFrom == PictureFromEnum.Camera)
                {
                    // Captures at medium size and compression quality 60, saved under a fixed
                    // directory and file name, without rotation.
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                    {
                        Directory = "Sample",
                        Name = "test.jpg",
                        PhotoSize = PhotoSize.Medium,
                        CompressionQuality = 60,
                        RotateImage = false,
                    });
                } else
                {
                    file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                    {
                        CompressionQuality = 60,
                        PhotoSize = PhotoSize.Medium,
                    });
                }

                // A null file, for example when the user cancels, becomes an exception, so the
                // method never returns null.
                if (file == null)
                {
                    throw new Exception("Não foi possível pegar o arquivo, tente novamente");
                }

                byte[] result;
                using (var memoryStream = new MemoryStream())
                {
                    file.GetStream().CopyTo(memoryStream);
                    result = memoryStream.ToArray();
                }

                return Convert.ToBase64String(result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
