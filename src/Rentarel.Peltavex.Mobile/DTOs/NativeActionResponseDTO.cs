/*
 * A success flag and response text that serialize under the lowercase keys "success" and
 * "response". This is the reply format that permission requests send back to the page.
 */
using Newtonsoft.Json;

namespace Rentarel.Peltavex.Mobile.DTOs
{
    public class NativeActionResponseDTO
    {
        [JsonProperty("success")]
        public bool Success { get; set; }

        [JsonProperty("response")]
        public string Response { get; set; }

        public NativeActionResponseDTO()
        {
        }

        /// <summary>
        /// Fills both fields in one step for replies built in code.
        /// </summary>
        public NativeActionResponseDTO(bool success, string response)
        {
            Success = success;
            Response = response;
        }

        public override string ToString()
        {
            return $"Success={Success} Response={Response}";
        }
    }
}
