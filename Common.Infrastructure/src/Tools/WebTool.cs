/*
 * Thin wrappers over Json.NET's default settings, turning objects into JSON text and back.
 */
using Newtonsoft.Json;

namespace Common.Infrastructure.Tools
{
    public static class WebTool
    {
        public static string GetJsonFromObject(object data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public static T GetObjectFromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
