/*
 * Holds the app's package version in a static, settable property.
 */
namespace Rentarel.App.Core.Device
{
    public static class RuntimeInfo
    {
        public static string PackageVersion { get; set; }
    }
}
