/*
 * Carries a title and a camera side name, and exposes that name parsed as a camera option.
 */
using Plugin.CameraView.Abstractions;
using System;
using static Rentarel.Peltavex.Mobile.Enums.PictureFromEnum;

namespace Rentarel.Peltavex.Mobile.DTOs
{
    public class CameraInfoDTO
    {
        public string Title { get; set; }
        public string CameraSide { get; set; }
        /// <summary>
        /// A null or unrecognised name falls back to CameraOptions.Rear.
        /// </summary>
        public CameraOptions CameraOption => Enum.TryParse(CameraSide, out CameraOptions option) ? option : CameraOptions.Rear;
    }
}
