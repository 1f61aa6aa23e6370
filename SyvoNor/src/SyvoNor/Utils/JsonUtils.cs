using Newtonsoft.Json;

namespace SyvoNor.Utils
{
    /// <summary>
    /// JSON text of objects, handed on to Newtonsoft.Json with its default settings.
    /// </summary>
    public static class JsonUtils
    {
        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
