/*
 * Newtonsoft.Json helpers that serialize any reference type to JSON and parse JSON back into a
 * given type.
 */
using Newtonsoft.Json;

namespace Rentarel.Peltavex.Mobile.Extensions
{
    public static class GenericExtensions
    {
        /// <summary>
        /// "idented" selects indented output. The default is compact JSON on a single line.
        /// </summary>
        public static string ToJson<T>(this T @this, bool idented = false) where T : class
        {
            return JsonConvert.SerializeObject(@this, idented ? Formatting.Indented : Formatting.None);
        }

        public static T ParseJson<T>(this string json) where T : class
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
