/*
 * JSON shape with lowercase "success" and "response" keys for a picture result.
 */
using Newtonsoft.Json;

namespace Rentarel.Peltavex.Mobile.DTOs
{
    public class GetPictureResultDTO
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("response")]
        public string Response { get; set; }
    }
}
