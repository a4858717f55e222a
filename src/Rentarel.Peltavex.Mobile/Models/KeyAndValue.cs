/*
 * The message the page sends to the native side, read from the lowercase JSON keys "key", "value"
 * and "callback".
 */
using Newtonsoft.Json;

namespace Rentarel.Peltavex.Mobile.Models
{
    public class KeyAndValue
    {
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
        [JsonProperty(PropertyName = "callback")]
        public string Callback { get; set; }
    }
}
