using System;
using System.Text;
using Newtonsoft.Json;

namespace Sellerix.Protocol
{
    /// <summary>
    /// UTF-8 JSON form of every data contract; members follow the DataContract and DataMember
    /// attributes where a class has them. Empty input deserializes to null.
    /// </summary>
    public static class Serializer
    {
        public static byte[] Serialize<T>(T value)
        {
            return Serialize(value, typeof(T));
        }

        public static byte[] Serialize(object value, Type type)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, type, null));
        }

        public static T Deserialize<T>(byte[] bytes)
        {
            var value = Deserialize(bytes, typeof(T));
            return value == null ? default : (T)value;
        }

        public static object Deserialize(byte[] bytes, Type type)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return null;
            }

            return JsonConvert.DeserializeObject(Encoding.UTF8.GetString(bytes), type);
        }
    }
}
