/*
 * Pairs a permission kind with its platform status.
 */
using Rentarel.Peltavex.Mobile.Enums;
using Xamarin.Essentials;

namespace Rentarel.Peltavex.Mobile.DTOs
{
    public class PermissionResultDTO
    {
        public PermissionEnum Permission { get; set; }

        public PermissionStatus Status { get; set; }
    }
}
