// Stand-in for the JsonFx.Json library: hands on to Newtonsoft.Json. Public fields by their
// names; an empty or null text gives default(T).
namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrEmpty(value))
                return default(T);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }
    }
}
